namespace RalnoRia {
    /// <summary>
    /// An enum value with the text of its Description attribute (or its name), as the
    /// enum-to-list converter hands them to a combo box; shown by its description.
    /// </summary>
    public class EnumDescription {
        public EnumDescription(object value, string description) {
            Value = value;
            Description = description;
        }

        public object Value { get; }

        public string Description { get; }

        public override string ToString() => Description;
    }
}
