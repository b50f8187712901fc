// Stand-in for the Unity engine, continued: its UI and events.
namespace UnityEngine.UI
{
    public class RawImage : Component
    {
        public Texture texture;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action calls;

        public void AddListener(Action call) => calls += call;

        public void Invoke() => calls?.Invoke();
    }
}
