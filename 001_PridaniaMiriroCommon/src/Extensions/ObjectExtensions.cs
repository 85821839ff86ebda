using System;

namespace Pridania.Miriro.Common.Extensions
{
    public static class ObjectExtensions
    {
        public const string StringRgb = "RGB";

        /// <summary>
        /// cast the object or return null
        /// </summary>
        public static T CastObj<T>(this object value) where T : class
        {
            // Null for null and for objects of another type. Never throws.
            return value as T;
        }

        public static T To<T>(this object value)
        {
            // Throws InvalidCastException on a type mismatch, and NullReferenceException when
            // value is null and T is a value type.
            return (T)value;
        }

        /// <summary>
        /// Prüft ob das Object eine Zahl ist
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsNumericValue(this object value)
        {
            bool returnValue = false;
            if (value != null)
            {
                float data = 0;
                // Parses ToString() with the current culture, so whether "1,5" counts as a number
                // depends on the machine.
                returnValue = float.TryParse(value.ToString(), out data);
            }
            return returnValue;
        }

        /// <summary>
        /// Prüft ob das Objetct nicht NULL ist oder DB.Missing
        /// </summary>
        /// <remarks>
        /// @since: PowerPoint 2013
        /// - Couldn't Set, because Word, Excel or Outlook could ba also DB.Missing
        /// https://dev.office.com/reference/add-ins/powerpoint/binding-shapes
        /// </remarks>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsNotNullOrDbMissing(this object value)
        {
            bool returnValue = false;
            // Only null and DBNull.Value count as missing. Any other placeholder object counts as
            // a value.
            if (value != null && System.DBNull.Value != value)
            {
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Gibt das Object als String zurück, bei NULL oder DBNull einen leeren String
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string SafeToString(this object value)
        {
            string returnValue = string.Empty;
            if (value != null && value != System.DBNull.Value)
            {
                returnValue = value.ToString();
            }
            return returnValue;
        }

        /// <summary>
        /// Prüft ob das Object true oder "true", "yes", "wahr", "1", "on" enthält
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool SafeToBoolean(this object value)
        {
            bool returnValue = false;

            if (value != null)
            {
                if (value is bool)
                {
                    returnValue = (bool)value;
                }
                else
                {
                    // Trimmed and lower-cased, so " TRUE " and "On" count as true. Any other text,
                    // including "0", gives false.
                    string valueTransformed = value.ToString().Trim().ToLower();
                    if (valueTransformed == "true"
                        || valueTransformed == "yes"
                        || valueTransformed == "wahr"
                        || valueTransformed == "1"
                        || valueTransformed == "on")
                    {
                        returnValue = true;
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Parst object to Int32 safe
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int SafeToInt32(this object value)
        {
            int returnValue = 0;

            if (value != null)
            {
                // Only a boxed int is taken directly. Other types go through ToString with the
                // current culture, so "1.5" or out-of-range text gives 0.
                if (value is int)
                {
                    returnValue = (int)value;
                }
                else if (!int.TryParse(value.ToString(), out returnValue))
                {
                    returnValue = 0;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Parst object to float safe
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static float SafeToFloat(this object value)
        {
            float returnValue = 0;

            if (value != null)
            {
                // Only boxed ints are taken directly. A boxed float or double goes through
                // ToString and a parse with the current culture.
                if (value is int)
                {
                    returnValue = (int)value;
                }
                else if (!float.TryParse(value.ToString(), out returnValue))
                {
                    returnValue = 0;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Object ist Valide oder gleich
        /// </summary>
        /// <param name="valA"></param>
        /// <param name="valB"></param>
        /// <returns></returns>
        public static bool IsEqualTo(this Object valA, Object valB)
        {
            bool returnValue = false;

            // Both null gives true. valA null with valB non-null gives false. Otherwise
            // valA.Equals(valB) decides.
            if (valA != null)
            {
                returnValue = valA.Equals(valB);
            }
            else if (valB != null)
            {
                valB.Equals(valA);
            }
            else
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Dispose a Ojbect when its an IDisposable
        /// </summary>
        /// <param name="obj"></param>
        public static void SafeDispose(this object obj)
        {
            // Null and objects that are not IDisposable are ignored. Dispose errors are handled by
            // the IDisposable overload.
            var disposable = obj as IDisposable;
            if (disposable != null)
            {
                disposable.SafeDispose();
            }
        }

        /// <summary>
        /// return the Hashcode
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static int SafeGetHashCode(this object obj)
        {
            // Null hashes to 0, so null and any object whose hash is 0 collide.
            if (obj == null) return 0;
            return obj.GetHashCode();
        }

        /// <summary>
        /// Cast the Object of 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static T ToCast<T>(this object obj)
        {
            // Same behavior as To<T>.
            return (T)obj;
        }
    }
}
