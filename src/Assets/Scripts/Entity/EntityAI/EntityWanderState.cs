using System;
using UnityEngine;

namespace Assets.Scripts.Entity.EntityAI
{
    public class EntityWanderState : IAIState
    {
        // We basically cram a bunch of states together to give the idea that they idle, run, and wander around and turn.
        // Actually going through different states would require a bunch of messy code.
        // This is shitty code but lets us cram a bunch of stuff in the fsm state so the fsm doesn't go poop
        private int turnTickCounter = 0;
        private WanderState currentState = WanderState.Idle;
        private Vector2 homePos;

        public EntityWanderState(EntityLiving entity, Vector2 home)
        {
            Entity = entity;
            homePos = home;
        }

        public EntityLiving Entity
        {
            get;
            private set;
        }

        /// <summary>
        /// Called once per AI tick. Integer Random.Range excludes the upper bound, so Range(0, 96)
        /// == 0 is a 1-in-96 chance.
        /// </summary>
        public void Tick()
        {
            if (turnTickCounter > 0)
            {
                turnTickCounter--;
                if (turnTickCounter == 0)
                {
                    Entity.Turn();
                }
            }
            else if (UnityEngine.Random.Range(0, 96) == 0)
            {
                Entity.Turn();
            }

            // Sometimes transition to walking if idling
            if (currentState == WanderState.Idle && UnityEngine.Random.Range(0, 96) == 0)
            {
                currentState = WanderState.Walk;
            }
            // Sometimes transition to idle if walking
            else if (currentState == WanderState.Walk && UnityEngine.Random.Range(0, 64) == 0)
            {
                currentState = WanderState.Idle;
            }

            switch (currentState)
            {
                case WanderState.Idle:
                    // Stop!
                    Entity.LivingModel.Velocity = Vector2.zero;
                    break;
                case WanderState.Walk:
                    // Go!
                    Entity.LivingModel.Velocity = new Vector2(Entity.FaceDir.X() * Entity.WalkSpeed, Entity.LivingModel.Velocity.y);
                    break;
                case WanderState.Run:
                    // Fast!
                    Entity.LivingModel.Velocity = new Vector2(Entity.FaceDir.X() * Entity.RunSpeed, Entity.LivingModel.Velocity.y);
                    break;
            }
        }
    }
}
