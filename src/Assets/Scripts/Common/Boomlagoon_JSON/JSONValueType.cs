namespace Boomlagoon.JSON
{
    /// <summary>
    /// Kind tag for a JSON value; each value reports one kind.
    /// </summary>
    public enum JSONValueType
    {
        String,         /// String value.
        Number,         /// Double precision floating point number.
        Object,         /// Another JSONObject.
        Array,          /// Array of JSONValues.
        Boolean,        /// Boolean value (True/False).
        Null            /// This value has no value of any type and is Null.
    }
}
