using System;
using System.IO;
using System.Reflection;
using Hex4.Host;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Hex4.Tests
{
    /// <summary>
    /// The app that players run (RealHost), started by the test with a fresh save folder for the
    /// device and the server stand-ins, and ended when the test is done.
    /// </summary>
    public abstract class RealRun : IDisposable
    {
        protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "hex4-real-" + Guid.NewGuid().ToString("N"));
        protected RealHost host;

        protected RealHost Start()
        {
            host = RealHost.Start(HeadlessHost.FindHostFolder(), saveFolder);
            return host;
        }

        /// <summary>
        /// Frames until the condition holds, at most maxFrames.
        /// </summary>
        protected void FramesUntil(Func<bool> condition, int maxFrames = 300)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                host.Frames(1);
            }
        }

        /// <summary>
        /// The widgets of a screen's prefab that the test does not set itself: each empty public
        /// GameObject, Transform or component field of the view gets an object of its own under the
        /// view (a GameObject one with an Animator, as the screens' panels have), and the game's own
        /// components among them get theirs. Arrays are left to the test.
        /// </summary>
        protected static T Widgets<T>(T view, int depth = 0) where T : Component
        {
            foreach (FieldInfo field in view.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                if (field.GetValue(view) != null || type.IsAbstract || (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)))
                {
                    continue;
                }
                var widget = new GameObject(field.Name);
                widget.transform.SetParent(view.transform, false);
                if (type == typeof(GameObject))
                {
                    widget.AddComponent<Animator>();
                    field.SetValue(view, widget);
                }
                else if (type == typeof(Transform))
                {
                    field.SetValue(view, widget.transform);
                }
                else
                {
                    Component component = widget.AddComponent(type);
                    field.SetValue(view, component);
                    if (type.Assembly != typeof(GameObject).Assembly && depth < 2)
                    {
                        Widgets(component, depth + 1);
                    }
                }
            }
            return view;
        }

        /// <summary>
        /// A request to the game server from another device, as its client would send it.
        /// </summary>
        protected static JObject OtherPlayer(string uid, string route, JObject request)
        {
            request["uid"] = uid;
            return JObject.Parse(Servers.GameServer.Handle(route, request.ToString()));
        }

        public virtual void Dispose()
        {
            if (host != null)
            {
                host.Stop();
            }
            if (Directory.Exists(saveFolder))
            {
                Directory.Delete(saveFolder, true);
            }
        }
    }
}
