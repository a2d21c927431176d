/*
 * Implements IAIState for an attack state tied to one EntityLiving, which is passed in at
 * construction and can only be set inside the class.
 */
namespace Assets.Scripts.Entity.EntityAI
{
    public class EntityAttackState : IAIState
    {
        public EntityLiving Entity { get; private set; }
        public EntityAttackState(EntityLiving entity)
        {
            this.Entity = entity;
        }

        public void Tick()
        {

        }
    }
}
