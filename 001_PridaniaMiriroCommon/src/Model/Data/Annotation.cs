namespace Pridania.Miriro.Common.Model.Data
{
    /// <summary>
    /// Title, description and tooltip of a model shown in the UI, and whether its title is being edited.
    /// </summary>
    public class Annotation
    {
        private readonly NotifiableObject<string> _title;
        private readonly NotifiableObject<string> _description;
        private readonly NotifiableObject<string> _tooltip;
        private readonly NotifiableObject<bool> _isReadOnly;

        public Annotation(string title)
            : this(title, string.Empty, string.Empty)
        {
        }

        public Annotation(string title, string description, string tooltip)
        {
            _title = new NotifiableObject<string>(title);
            _description = new NotifiableObject<string>(description);
            _tooltip = new NotifiableObject<string>(tooltip);
            _isReadOnly = new NotifiableObject<bool>(true);
        }

        /// <summary>
        /// A new annotation without text.
        /// </summary>
        public static Annotation Empty => new Annotation(string.Empty);

        public NotifiableObject<string> Title => _title;

        public NotifiableObject<string> Description => _description;

        public NotifiableObject<string> Tooltip => _tooltip;

        public NotifiableObject<bool> IsReadOnly => _isReadOnly;
    }
}
