/*
 * Same as ActionFadeIn, with the first argument fixed at 0.
 */
namespace coa4u
{
    public class ActionFadeOut : ActionFadeTo
    {
        public ActionFadeOut(float targetDuration) : base(0, targetDuration)
        {
        }
    }
}
