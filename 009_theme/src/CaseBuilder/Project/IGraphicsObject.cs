using System.Drawing;

namespace CaseBuilder.Project
{
    ///<summary> Base interface for all Graphics Objects </summary>
    public interface IGraphicsObject
    {
        ///<summary> Gets the condition for this Graphics object </summary>
        FileBuilderResponse GetCondition(out string cond);

        ///<summary> Sets the condition for this Graphics object </summary>
        FileBuilderResponse SetCondition(string cond);

        ///<summary> Gets the position for this Grapphics object </summary>
        FileBuilderResponse GetLocation(out Point pt);

        ///<summary> Sets the position for this Graphics object </summary>
        FileBuilderResponse SetLocation(Point pt);
    }
}
