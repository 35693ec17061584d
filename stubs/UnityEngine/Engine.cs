// Stands in for the Unity engine's player loop and physics: one call runs one frame.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Sends the scripts their messages, frame by frame, and touches spheres in the physics step.
    /// </summary>
    public static class Engine
    {
        static HashSet<(Rigidbody, Rigidbody)> touching = new HashSet<(Rigidbody, Rigidbody)>();

        /// <summary>
        /// One frame with these keys held: a scene load asked for before it, with Awake; then
        /// FixedUpdate, the physics step and Update, each behaviour's Start before its first message.
        /// </summary>
        public static void Frame(params string[] keys)
        {
            Input.Hold(keys);
            if (SceneManager.pending != null)
            {
                Load();
            }
            Send("FixedUpdate");
            Step();
            Send("Update");
        }

        static void Load()
        {
            GameObject.scene.Clear();
            touching.Clear();
            SceneManager.active = new Scene { name = SceneManager.pending };
            SceneManager.pending = null;
            SceneManager.build(SceneManager.active.name);
            foreach (var behaviour in Behaviours())
            {
                Invoke(behaviour, "Awake");
            }
        }

        static void Step()
        {
            // A Rigidbody alone counts as a touching sphere here; Unity needs a Collider for
            // contacts. Velocity and gravity are never applied here, while a Unity Rigidbody moves
            // by its velocity and falls under gravity by default.
            var bodies = GameObject.scene.Where(o => o.activeSelf).Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null).ToList();
            foreach (var body in bodies.Where(r => r.target != null))
            {
                body.transform.position = body.target.Value;
                body.target = null;
            }
            var now = new HashSet<(Rigidbody, Rigidbody)>();
            for (int i = 0; i < bodies.Count; i++)
            {
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    var a = bodies[i].transform;
                    var b = bodies[j].transform;
                    if (Vector3.Distance(a.position, b.position) <= (a.localScale.x + b.localScale.x) / 2)
                    {
                        now.Add((bodies[i], bodies[j]));
                    }
                }
            }
            foreach (var (a, b) in now.Except(touching).ToList())
            {
                Contact("OnCollisionEnter", a.gameObject, b.gameObject);
                Contact("OnCollisionEnter", b.gameObject, a.gameObject);
            }
            foreach (var (a, b) in touching.Except(now).ToList())
            {
                Contact("OnCollisionExit", a.gameObject, b.gameObject);
                Contact("OnCollisionExit", b.gameObject, a.gameObject);
            }
            touching = now;
        }

        static void Contact(string message, GameObject self, GameObject other)
        {
            foreach (var behaviour in self.components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, message, new Collision { gameObject = other });
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            for (int i = 0; i < GameObject.scene.Count; i++)
            {
                foreach (var behaviour in GameObject.scene[i].components.OfType<MonoBehaviour>().ToList())
                {
                    yield return behaviour;
                }
            }
        }

        static void Send(string message)
        {
            foreach (var behaviour in Behaviours())
            {
                Call(behaviour, message);
            }
        }

        static void Call(MonoBehaviour behaviour, string message, params object[] args)
        {
            if (!behaviour.gameObject.activeSelf)
            {
                return;
            }
            if (!behaviour.started)
            {
                behaviour.started = true;
                // Start runs lazily before a behaviour's first message, which can be FixedUpdate
                // or a collision; Unity runs every Start before the frame's first update.
                Invoke(behaviour, "Start");
            }
            Invoke(behaviour, message, args);
        }

        static void Invoke(MonoBehaviour behaviour, string message, params object[] args)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, args);
        }
    }
}
