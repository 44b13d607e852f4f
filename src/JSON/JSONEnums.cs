/*
 * Kinds of JSON value, plus an internal enum where None and AttrObject both equal zero.
 */
namespace JSON
{
    internal enum AttrEnum
    {
        None = 0,
        AttrObject = 0,
        AttrItem = 1,
        AttrArray = 2
    }

    public enum JSONValueType
    {
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null
    }
}
