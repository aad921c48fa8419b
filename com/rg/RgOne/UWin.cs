using UnityEngine;

namespace com.rg.RgOne
{
    /// <summary>
    /// Base of the windows: a container named after the window type, hung under the UI root.
    /// </summary>
    public class UWin : RgContainer
    {
        public UWin()
        {
            go = new GameObject(GetType().Name);
        }

        public virtual void Init(UMain _rt)
        {
            Place(_rt.transform, 0, 0, 0);
        }

        public virtual void CloseWin(GameObject _go)
        {
            Object.Destroy(go);
        }

        protected void RegisterUpdate(RgMono.DeleUpdate update)
        {
            RgMono.Register(update);
        }

        protected void UnRegisterUpdate(RgMono.DeleUpdate update)
        {
            RgMono.Unregister(update);
        }
    }
}
