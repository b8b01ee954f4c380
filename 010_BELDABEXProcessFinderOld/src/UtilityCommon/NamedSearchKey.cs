/*
 * Search key that passes its includes text to SearchKey and stores _officalName in OfficialName.
 */
namespace UtilityCommon
{
    public class NamedSearchKey : SearchKey
    {
        public NamedSearchKey(string _officalName, string _includes) : base(_includes)
        {
            this.OfficialName = _officalName;
        } //constructor

    } //class
} //namespace
