// Stand-in for the Unity engine (not Unity's code): the host's side, doing the part of the scene and
// the player loop. No geometry: the host says which colliders touch, and positions do not move.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // The scene's live objects; a GameObject taken out of it is a prefab.
        public static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Contact> contacts = new List<Contact>();
        private static readonly List<Routine> routines = new List<Routine>();

        private class Contact
        {
            public Collider2D a, b;
            public bool touching, live;
        }

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float at;
        }

        public static void Reset()
        {
            Objects.Clear();
            contacts.Clear();
            routines.Clear();
            Time.time = 0;
            Input.Reset();
        }

        // Sets a field by name, [SerializeField] private ones too, as the scene file does.
        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        public static void Touch(Collider2D a, Collider2D b, bool touching)
        {
            Contact contact = contacts.Find(c => c.a == a && c.b == b || c.a == b && c.b == a);
            if (contact == null)
            {
                contacts.Add(contact = new Contact { a = a, b = b });
            }
            contact.touching = touching;
        }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<Component> components = Objects.SelectMany(o => o.components).ToList();
            List<MonoBehaviour> behaviours = components.OfType<MonoBehaviour>().ToList();

            // Start runs here even for a behaviour whose enabled is false, whereas Unity calls
            // Start only once the script is enabled.
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                // Awake is never called, and OnEnable waits for the first Step; Unity calls Awake
                // and OnEnable as soon as a component is added to an active object.
                Call(behaviour, "OnEnable", null);
                Call(behaviour, "Start", null);
            }

            foreach (Rigidbody2D body in components.OfType<Rigidbody2D>())
            {
                if (contacts.Any(c => Live(c) && !c.a.isTrigger && !c.b.isTrigger && (c.a.gameObject == body.gameObject || c.b.gameObject == body.gameObject)))
                {
                    body.velocity.y = Math.Max(body.velocity.y, 0);
                }
                else
                {
                    body.velocity.y -= 9.81f * body.gravityScale * deltaTime;
                }
            }

            foreach (Contact contact in contacts.ToList())
            {
                bool live = Live(contact);
                string phase = live ? (contact.live ? "Stay" : "Enter") : (contact.live ? "Exit" : null);
                contact.live = live;
                if (phase != null)
                {
                    Deliver(contact.a, contact.b, phase);
                    Deliver(contact.b, contact.a, phase);
                }
                if (!contact.touching || !Objects.Contains(contact.a.gameObject) || !Objects.Contains(contact.b.gameObject))
                {
                    contacts.Remove(contact);
                }
            }

            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled))
            {
                Call(behaviour, "Update", null);
            }

            foreach (Routine routine in routines.Where(r => Time.time > r.at).ToList())
            {
                routines.Remove(routine);
                if (Objects.Contains(routine.owner.gameObject))
                {
                    Advance(routine);
                }
            }

            foreach (Animator animator in components.OfType<Animator>())
            {
                animator.Advance(deltaTime);
            }

            foreach (GameObject gone in Objects.Where(o => o.destroyed).ToList())
            {
                Send(gone, "OnDestroy", null);
                Objects.Remove(gone);
            }
            Input.previous = Input.held;
        }

        internal static void Run(MonoBehaviour owner, IEnumerator steps)
        {
            Advance(new Routine { owner = owner, steps = steps });
        }

        private static void Advance(Routine routine)
        {
            if (routine.steps.MoveNext())
            {
                routine.at = Time.time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
                routines.Add(routine);
            }
        }

        private static bool Live(Contact contact)
        {
            return contact.touching && contact.a.enabled && contact.b.enabled && Objects.Contains(contact.a.gameObject) && Objects.Contains(contact.b.gameObject);
        }

        /// <summary>
        /// Messages go out without checking for a Rigidbody2D, unlike Unity, which reports contacts
        /// only when one of the two objects has one.
        /// </summary>
        private static void Deliver(Collider2D self, Collider2D other, string phase)
        {
            if (!Objects.Contains(self.gameObject))
            {
                return;
            }
            if (self.isTrigger || other.isTrigger)
            {
                Send(self.gameObject, "OnTrigger" + phase + "2D", other);
            }
            else
            {
                Send(self.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = other, otherCollider = self });
            }
        }

        private static void Send(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, message, argument);
            }
        }

        private static void Call(MonoBehaviour behaviour, string message, object argument)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
        }
    }
}
