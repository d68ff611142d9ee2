/*
 * An ActionFadeTo with its first argument fixed at 1.
 */
namespace coa4u
{
    public class ActionFadeIn : ActionFadeTo
    {
        public ActionFadeIn(float targetDuration) : base(1, targetDuration)
        {
        }
    }
}
