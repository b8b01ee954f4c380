/*
 * An item filed under a category and a group, both settable strings.
 */
namespace GlobalSubstitutionsForms
{
    public interface IDataGroup
    {
        string Category { get; set; }
        string Group { get; set; }
    }
}
