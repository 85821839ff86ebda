/*
 * Base for a model that is kept in step with an object of type T1: subclasses fill themselves from
 * a source, write themselves to a target, and compare their stored property values with another
 * T1. The three abstract methods do the work, while the Do-prefixed wrappers run them with error
 * capture, either collecting exceptions into a caller's list or logging and handing them to the
 * error handler themselves. Per-property helpers compare a stored value, read through Value and
 * HasValueLog, with a given value, and optional delegates can decide each property's outcome or
 * skip it.
 */
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Exceptions;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Common.Utils;
using System;
using System.Collections.Generic;


namespace Pridania.Miriro.Common.Model.Base
{
    public abstract class SyncProperties<T1> : ModelProperties, ICloneable where T1 : class
    {
        public SyncProperties()
        {

        }

        public SyncProperties(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName)
        {
            
        }

        /// <summary>
        /// Errors thrown by FromSource are added to the caller's errorLog when one is given; with a
        /// null errorLog, a thrown exception is not recorded here, and the caller is left to report
        /// what the list holds.
        /// </summary>
        public virtual void DoFromSource(T1 source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            Execute.Call(() =>
            {
                this.FromSource(source, errorLog, type, customPassed);
            }, ex =>
            {
                errorLog?.Add(ex);
            }, Execute.CatchMode.CatchDoNothing);
        }

        /// <summary>
        /// Owns its own error list, so it also reports: each exception collected during FromSource
        /// or thrown by it is logged one by one, then the whole list goes to ErrorHandler with the
        /// runtime class name and method name. An empty list means nothing is reported.
        /// </summary>
        public virtual void DoFromSource(T1 source, string type, FromSourceCustom customPassed = null)
        {
            List<Exception> errorLog = new List<Exception>();
            try
            {
                this.FromSource(source, errorLog, type, customPassed);
            }
            catch (Exception ex)
            {
                errorLog.Add(ex);
            }
            finally
            {
                if (errorLog.Count > 0)
                {
                    foreach (Exception ex in errorLog)
                        Pridania.Miriro.Common.PridaniaFactory.GetInstance<Pridania.Miriro.Common.Logging.ILogger>().LogException(ex);
                    ErrorHandler.HandleExceptionsSilent(errorLog, this.GetType().Name, $"{nameof(DoFromSource)}");
                }
            }
        }

        /// <summary>
        /// Same error capture as the list-taking DoFromSource, applied to ToTarget.
        /// </summary>
        public virtual void DoToTarget(T1 target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            Execute.Call(() =>
            {
                this.ToTarget(target, errorLog, type, customPassed);
            }, ex =>
            {
                errorLog?.Add(ex);
            }, Execute.CatchMode.CatchDoNothing);
        }

        /// <summary>
        /// Same reporting sequence as the self-reporting DoFromSource, applied to ToTarget.
        /// </summary>
        public virtual void DoToTarget(T1 target, string type, ToTargetCustom customPassed = null)
        {
            List<Exception> errorLog = new List<Exception>();
            try
            {
                this.ToTarget(target, errorLog, type, customPassed);
            }
            catch (Exception ex)
            {
                errorLog.Add(ex);
            }
            finally
            {
                if (errorLog.Count > 0)
                {
                    foreach (Exception ex in errorLog)
                        Pridania.Miriro.Common.PridaniaFactory.GetInstance<Pridania.Miriro.Common.Logging.ILogger>().LogException(ex);
                    ErrorHandler.HandleExceptionsSilent(errorLog, this.GetType().Name, $"{nameof(DoToTarget)}");
                }
            }
        }

        public virtual SameResult DoHasSamePropertyValues(T1 other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            // Starts as Equal, so if HasSamePropertyValues throws before assigning, the caller
            // still gets Equal and finds the failure only in errorLog.
            SameResult sameResult = SameResult.Equal;
            Execute.Call(() =>
            {
                sameResult = this.HasSamePropertyValues(other, errorLog, type, isEqualMethod);
            }, ex =>
            {
                errorLog?.Add(ex);
            }, Execute.CatchMode.CatchDoNothing);

            return sameResult;
        }

        /// <summary>
        /// Unlike the other self-reporting wrappers, this one tags reported errors with
        /// InstanceType.Name rather than the runtime class name. It returns Equal when the
        /// comparison throws.
        /// </summary>
        public virtual SameResult DoHasSamePropertyValues(T1 other, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            List<Exception> errorLog = new List<Exception>(); ;
            SameResult sameResult = SameResult.Equal;
            try
            {
                sameResult = this.HasSamePropertyValues(other, errorLog, type, isEqualMethod);
            }
            catch (Exception ex)
            {
                errorLog.Add(ex);
            }
            finally
            {
                if (errorLog.Count > 0)
                {
                    foreach (Exception ex in errorLog)
                        Pridania.Miriro.Common.PridaniaFactory.GetInstance<Pridania.Miriro.Common.Logging.ILogger>().LogException(ex);
                    ErrorHandler.HandleExceptionsSilent(errorLog, this.InstanceType.Name, $"{nameof(DoHasSamePropertyValues)}");
                }
            }

            return sameResult;
        }

        /// <summary>
        /// A delegate answer other than NotProceed decides the result directly. Otherwise the
        /// passed a is replaced by the stored value of propertyName, and two non-null values are
        /// compared with Equals. If either side is null, including both, the result is false. The
        /// delegate receives null for the other object.
        /// </summary>
        protected internal bool IsEqual<T>(string propertyName, T a, T b, IsEqualCustomMethod isEqualMethod)
        {
            bool isEqual = false;
            SamePropertyValues? samePropertyValues = isEqualMethod?.Invoke(this, propertyName, a, null);
            if (samePropertyValues == null || samePropertyValues == SamePropertyValues.NotProceed)
            {
                a = this.Value<T>(propertyName);
                if (a != null && b != null)
                    isEqual = Equals(a, b);
            }
            else
            {
                isEqual = samePropertyValues == SamePropertyValues.IsEqual;
            }
            return isEqual;
        }

        /// <summary>
        /// Macht nur ein Log wenn nie proceeded wird! Ansonsten gibt es da keine Features.
        /// </summary>
        protected internal bool IsEqualLog<T>(T1 other, string propertyName, T b, IsEqualCustomMethod isEqualMethod, [System.Runtime.CompilerServices.CallerMemberName] string caller = "")
        {
            // The log proxy is disposed on every exit path, including the early return taken when
            // the delegate decides.
            using (PridaniaLogProxy log = new PridaniaLogProxy(this.InstanceType.Name, caller))
            {
                // Defaults to true so that two null values count as equal; only a null on one
                // side, or differing values, yields false.
                bool isEqual = true;

                // Unlike IsEqual, the delegate receives the compared object, and a decided answer
                // returns at once, without any change logging.
                SamePropertyValues? samePropertyValues = isEqualMethod?.Invoke(this, propertyName, b, other);
                if (samePropertyValues != null && samePropertyValues != SamePropertyValues.NotProceed)
                    return samePropertyValues == SamePropertyValues.IsEqual;

                // A property with no stored value is treated as changed: it logs DBNull as the old
                // value against b and returns false.
                if (this.HasValueLog(propertyName))
                {
                    T a = default(T);
                    if (samePropertyValues == null || samePropertyValues == SamePropertyValues.NotProceed)
                    {
                        a = this.Value<T>(propertyName);
                        if (a != null && b != null)
                            isEqual = Equals(a, b);
                        else if (a == null && b != null)
                            isEqual = false;
                        else if (a != null && b == null)
                            isEqual = false;
                    }
                    else
                    {
                        isEqual = samePropertyValues == SamePropertyValues.IsEqual;
                    }

                    // Only a mismatch is logged, with the stored value as old and b as new. For
                    // example, stored 5 against b 7 logs a change and returns false.
                    if (!isEqual)
                        LogPropertyChanged(log, caller, propertyName, a, b);
                }
                else
                {
                    isEqual = false;
                    LogPropertyChanged(log, caller, propertyName, DBNull.Value, b);
                }


                return isEqual;
            }
        }

        /// <summary>
        /// Same null rules as IsEqualLog but without delegates or logging. Stored null against b
        /// null gives true, stored "x" against null gives false, and a missing stored value gives
        /// false. The caller argument is accepted but not used here.
        /// </summary>
        protected internal bool HasEqualValue<T>(T b, string propertyName, [System.Runtime.CompilerServices.CallerMemberName] string caller = "")
        {
            bool isEqual = true;

            if (this.HasValueLog(propertyName))
            {
                var a = this.Value<T>(propertyName);
                if (a != null && b != null)
                    isEqual = Equals(a, b);
                else if (a == null && b != null)
                    isEqual = false;
                else if (a != null && b == null)
                    isEqual = false;
            }
            else
            {
                isEqual = false;
            }

            return isEqual;
        }

        protected internal bool HasNotEqualValue<T>(T b, string propertyName, [System.Runtime.CompilerServices.CallerMemberName] string caller = "")
        {
            return !HasEqualValue(b, propertyName, caller);
        }

        /// <summary>
        /// means, continue?
        /// </summary>
        protected bool FromSourceCustomPassed(FromSourceCustom customPassed, string propertyName, object source)
        {
            var passed = true;
            if (customPassed != null)
                passed = customPassed(this, propertyName, source);
            return passed;
        }

        /// <summary>
        /// means, continue?
        /// </summary>
        protected bool ToTargetCustomPassed(ToTargetCustom customPassed, string propertyName, object target)
        {
            var passed = true;
            if (customPassed != null)
                passed = customPassed(this, propertyName, target);
            return passed;
        }

        /// <summary>
        /// Calls the abstract method directly with a fresh list and an empty type. Errors added to
        /// that list are discarded, and thrown exceptions are not caught.
        /// </summary>
        public void FromSource(T1 source) => FromSource(source, new List<Exception>(), string.Empty);

        public void ToTarget(T1 target) => ToTarget(target, new List<Exception>(), string.Empty);

        /// <summary>
        /// Uses the self-reporting overload, so errors are logged rather than thrown or lost.
        /// </summary>
        public void DoFromSource(T1 source) => DoFromSource(source, string.Empty);

        public SameResult DoHasSamePropertyValues(T1 other) => DoHasSamePropertyValues(other, string.Empty);

        /// <summary>
        /// Implementations add per-property errors to errorLog and can consult
        /// FromSourceCustomPassed before copying each property.
        /// </summary>
        public abstract void FromSource(T1 source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null);
        public abstract void ToTarget(T1 target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null);
        public abstract SameResult HasSamePropertyValues(T1 other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null);
    }
}
