/*
 * Implements IAIState for a hide state tied to one EntityLiving, which is passed in at
 * construction and can only be set inside the class.
 */
namespace Assets.Scripts.Entity.EntityAI
{
    public class EnttiyHideState : IAIState
    {
        public EntityLiving Entity { get; private set; }
        public EnttiyHideState(EntityLiving entity)
        {
            this.Entity = entity;
        }

        public void Tick()
        {
        }
    }
}
