/*
 * AI state contract with a Tick step, and three wander states.
 */
namespace Assets.Scripts.Entity.EntityAI
{
    internal interface IAIState
    {
        void Tick();
    }

    internal enum WanderState
    {
        Idle, Walk, Run
    }
}
