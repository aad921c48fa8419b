using UnityEngine;

namespace com.rg.RgOne
{
    public enum EffectType
    {
        SceneEffect,
    }

    /// <summary>
    /// A particle effect: its object (named after the effect) and its renderers.
    /// </summary>
    public class Effect
    {
        public GameObject Go;
        public Renderer[] mRenderers;

        public void RemoveEffect(bool b)
        {
            EffectMgr.inst.DestroyEffect(this);
        }

        /// <summary>
        /// Removes the effect after the given seconds.
        /// </summary>
        public void RemoveEffect(int delay)
        {
            EffectMgr.inst.DestroyEffect(this, delay);
        }
    }

    /// <summary>
    /// Places the effects under the scene root "Effects".
    /// </summary>
    public class EffectMgr
    {
        private static EffectMgr mInstance;
        public static EffectMgr inst { get { if (mInstance == null) mInstance = new EffectMgr(); return mInstance; } }

        private GameObject mRoot;

        /// <summary>
        /// The effect at the world position pos.
        /// </summary>
        public Effect AddEffect(Vector3 pos, EffectType type, string name, int i = 0)
        {
            if (mRoot == null)
                mRoot = new GameObject("Effects");
            Effect effect = new Effect();
            effect.Go = new GameObject(name);
            effect.Go.transform.parent = mRoot.transform;
            effect.Go.transform.position = pos;
            effect.mRenderers = new Renderer[] { effect.Go.AddComponent<Renderer>() };
            return effect;
        }

        /// <summary>
        /// Removes the effect after delay seconds; null is let through (SkillController.Dispose passes unused slots).
        /// </summary>
        public void DestroyEffect(Effect effect, float delay = 0)
        {
            if (effect != null)
                Object.Destroy(effect.Go, delay);
        }
    }
}
