/*
 * Kinds of stored property: scalars, Enum and Model, with list forms of the six scalars and of
 * Model but none for Enum.
 */
namespace DataService.Internal
{
    public enum PropertyType
    {
        None,
        Int,
        Long,
        String,
        Bool,
        Float,
        Double,
        Enum,
        Model,
        ListInt,
        ListLong,
        ListString,
        ListBool,
        ListFloat,
        ListDouble,
        ListModel,
    }
}
