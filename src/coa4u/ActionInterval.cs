namespace coa4u
{
    // Base of the actions that take time. The time beyond the end of the last step is kept in dtr.
    public class ActionInterval : ActionInstant
    {
        protected float timer;
        protected float timeScale;

        public ActionInterval(float tgtDuration)
        {
            duration = tgtDuration;
            timeScale = 1;
        }

        public override void Start()
        {
            base.Start();
            running = true;
            timer = 0;
        }

        public override void StepTimer(float dt)
        {
            dt *= timeScale;
            float step = dt;
            if(timer + dt > duration)
            {
                step = duration - timer;
            }
            timer += dt;
            Step(step);
            if(timer >= duration)
            {
                Stop();
                dtr = timer - duration;
            }
        }

        public void SetTimeScale(float ts)
        {
            timeScale = ts;
        }
    }
}
