namespace Pridania.Miriro.Ppt.Components.TableDesigner.Service
{
    /// <summary>
    /// Reports progress to the callback a caller of the <see cref="TableDesignerService"/> hands in
    /// (the Excel add-in's progress object, reached through COM, whose Progress(string) takes each message).
    /// </summary>
    public class CallbackCaller
    {
        private readonly object _callback;

        public CallbackCaller(object callback)
        {
            _callback = callback;
        }

        public void Report(string message, params object[] args)
        {
            if (_callback == null)
            {
                return;
            }
            ((dynamic)_callback).Progress(args.Length == 0 ? message : string.Format(message, args));
        }
    }
}
