/*
 * Animation states a monster sprite can be in, read and set through Monster.State.
 */
using FiveLineDefence.Resources;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FiveLineDefence.Graphics
{
    public enum MonsterState
    {
        Idle,
        Walk,
        Run,
        Jump,
        Attack,
        Hurt,
        Die
    }

}
