/*
 * A subaction that sends a coloured sphere from the caster's effect position to the target's and
 * succeeds on arrival. OnStart resolves both arguments through Place.Find, then creates and
 * colours the sphere. Each OnUpdate moves it toward the target's effect transform and, once it is
 * within reach, destroys it and calls Succeed. OnStop destroys a sphere still in flight.
 */
using System.Collections.Generic;
using Renlavex.Entities;
using UnityEngine;

namespace Renlavex.Actions.Basic
{
    /// <summary>
    /// Subaction. <br></br>
    /// A spell's projectile: leaves the caster's effect position, flies to the target's and succeeds there.
    /// An optional colour names the projectile's colour (red, green, blue, ...; white otherwise).
    /// </summary>
    public class Projectile : Subaction
    {
        /// <summary>
        /// MoveTowards advances at most speed × deltaTime: at 0.02 s a frame that is 0.16 metres,
        /// never past the destination.
        /// </summary>
        private const float speed = 8F; // metres a second
        /// <summary>
        /// Within this many metres the projectile counts as arrived.
        /// </summary>
        private const float reachDistance = 0.05F;

        private static readonly Dictionary<string, Color> colors = new Dictionary<string, Color>
        {
            { "red", new Color(1F, 0F, 0F) },
            { "green", new Color(0F, 1F, 0F) },
            { "blue", new Color(0F, 0F, 1F) },
            { "yellow", new Color(1F, 0.92F, 0.016F) },
            { "cyan", new Color(0F, 1F, 1F) },
            { "magenta", new Color(1F, 0F, 1F) },
            { "white", new Color(1F, 1F, 1F) },
            { "black", new Color(0F, 0F, 0F) },
            { "gray", new Color(0.5F, 0.5F, 0.5F) },
            { "grey", new Color(0.5F, 0.5F, 0.5F) }
        };

        private GameObject projectile;
        private Transform destination;

        public override string Name
        {
            get
            {
                return "Projectile";
            }
        }
        /// <summary>
        /// The required arguments; the colour is a third, optional one.
        /// </summary>
        public override int ArgumentCount
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// Passes two arguments, or three when a colour is given, so Arguments.Length tells whether
        /// one was.
        /// </summary>
        [Arguments(typeof(Character), typeof(Entity))]
        public Projectile(string caster, string target, string color = null)
            : base(color == null ? new[] { caster, target } : new[] { caster, target, color })
        {
        }

        protected override void OnStart()
        {
            Character caster = Place.Find(Arguments[0]).Character();
            // The target's transform is kept, so each update flies toward where it is now.
            destination = Place.Find(Arguments[1]).Entity().GetEffectPosition();

            projectile = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            projectile.name = Name;
            projectile.transform.position = caster.GetEffectPosition().position;

            var renderer = projectile.GetComponent<MeshRenderer>();
            renderer.material = new Material(Shader.Find("Standard"));
            renderer.material.color = GetColor(Arguments.Length > 2 ? Arguments[2] : null);
        }

        protected override void OnUpdate()
        {
            if (Status == global::Renlavex.Actions.Status.Running)
            {
                projectile.transform.position = Vector3.MoveTowards(projectile.transform.position,
                    destination.position, speed * Time.deltaTime);

                if (Vector3.Distance(projectile.transform.position, destination.position) < reachDistance)
                {
                    UnityEngine.Object.Destroy(projectile);
                    Succeed();
                }
            }
        }

        /// <summary>
        /// Destroys the sphere when stopped before arrival; after arrival Unity's null check skips
        /// it.
        /// </summary>
        protected override void OnStop()
        {
            if (projectile)
            {
                UnityEngine.Object.Destroy(projectile);
            }
        }

        private static Color GetColor(string name)
        {
            Color color;
            // Matched lower-cased, so "Red" finds red; null or an unknown name gives white.
            if (name != null && colors.TryGetValue(name.ToLower(), out color))
            {
                return color;
            }
            return colors["white"];
        }
    }
}
