// Receives the begin and end of every named animation that BFActions plays.
public interface AnimationPerformer
{
	void AnimationBegin();
	void AnimationEnd();
}
