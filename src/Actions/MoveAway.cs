/*
 * Pushes characters standing at an entity's interaction arrows away from it, to a point a fixed
 * distance further out, and succeeds once every such character has arrived. OnStart picks the
 * characters and their destinations, and OnUpdate keeps reissuing moves until each one is marked
 * reached. OnStoppedWalking marks a character reached after repeated "stopped walking" messages.
 * While a character moves, its controls.destination holds this entity's transform as a marker that
 * this action owns it. WrapUp clears that marker, re-enables the nav mesh obstacle and
 * unsubscribes from Messenger on success, failure or stop.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using Renlavex.Api;
using Renlavex.Extensions;
using System.Linq;

namespace Renlavex.Actions
{
  using Entities;
  using System;

  [System.Serializable]
  public class MoveAway : Action
  {
    /// <summary>
    /// Horizontal distance, in units, below which a character counts as being at its destination.
    /// </summary>
    const float DISTANCETHRESHOLD = 0.2f;
    // a little bit larger than maximum radius to ensure user leaves radius
    const float distance = 1.75f;
    /// <summary>
    /// Number of "stopped walking" messages a character may report before the next one marks it
    /// reached.
    /// </summary>
    const int stopThreshold = 5;

    public override string Name { get { return "MoveAway"; } }
    public override int ArgumentCount { get { return 1; } }
    private Entity entity;
    private int reachedPosition = 0;
    private bool listening = false;
    private Dictionary<Character, Mover> characters;

    /// <summary>
    /// canSucceed is false while a TryMoveTo issued by this action has not yet called back. Once
    /// reached is set, no further moves are issued for that character.
    /// </summary>
    class Mover
    {
      public bool canSucceed { get; set; }
      public bool reached { get; set; }
      public int stopCounter { get; set; }
      public Vector3 destination { get; set; }
    }

    [Arguments(typeof(Entity))] // Place
    public MoveAway(params string[] arguments) : base(arguments)
    {
      // The entity is resolved once at construction and used for the whole run.
      entity = Place.Find(arguments[0]).Entity();
    }

    /// <summary>
    /// Drops the height so that distance checks compare only the horizontal plane.
    /// </summary>
    public Vector3 ZeroY(Vector3 t)
    {
      return new Vector3(t.x, 0, t.z);
    }

    private bool reachCondition(Transform character, Vector3 destination)
    {
      return Vector3.Distance(ZeroY(character.position), ZeroY(destination)) < DISTANCETHRESHOLD;
    }

    protected override void OnStart()
    {
      characters = new Dictionary<Character, Mover>();
      var sceneChars = GameObject.FindObjectsOfType<Character>().ToList();
      
      foreach (var arrow in entity.Interactable.arrows)
      {

        // A character counts as nearby when it is within 0.5 units of an arrow. A character near
        // several arrows is still added only once.
        var nearbyCharacters = sceneChars.Where(z => Vector3.Distance(arrow.position, z.transform.position) < 0.5f);
        if (nearbyCharacters.Count() <= 0)
          continue;

        foreach(var character in nearbyCharacters)
        {
          if (characters.Keys.Any(z => z == character))
            continue;

          // The destination lies distance units beyond the character, on the line from the entity
          // through the character. An entity at the origin and a character at (1, 0, 0) give
          // (2.75, 0, 0).
          characters.Add(character, new Mover()
          {
            destination = (character.transform.position - entity.transform.position).normalized * distance + character.transform.position
          });
        }
      }      

      // With nobody to move, the action ends at once.
      if (characters.Count == 0)
      {
        Succeed();
        return;
      }

      foreach (var pair in characters)
      {
        var chara = pair.Key;
        var mover = pair.Value;


        chara.controls.onKeyboardInterrupted = StopMoving;
        // A null destination is claimed with this entity's transform. A character that already has
        // a destination ends this setup loop, so neither it nor any later characters get a move
        // here.
        if (chara.controls.destination == null)
          chara.controls.destination = this.entity.transform;
        else
          return;

        if (!Locks.IsLocked(chara.name, root))
        {
          chara.animation.StopPlayingAnimation();
          pair.Value.canSucceed = false;
          chara.TryMoveTo(mover.destination, () =>
           {
             pair.Value.canSucceed = true;
           }
          );

          // The listener is added at most once per run.
          if (!listening)
          {
            listening = true;
            Messenger.Listen += OnStoppedWalking;
          }
        }
      }
    }

    void StopMoving()
    {
      if (Status == Actions.Status.Running)
      {
        Fail("Action was interrupted by keyboard input");
      }
    }

    protected override void OnUpdate()
    {
      if (Status == Actions.Status.Running)
      {
        // Success needs every character to have both the reached mark and a finished move.
        if (characters.All(z => z.Value.reached && z.Value.canSucceed))
        {
          Succeed();
          return;
        }

        foreach (var pair in characters)
        {
          var chara = pair.Key;
          var mover = pair.Value;
          if (mover.reached)
            continue;

          if (Locks.IsLocked(chara.name, root))
            continue;

          // A character in a different place from the entity no longer needs to move.
          if (entity.CurrentPlace != chara.CurrentPlace)
          {
            mover.reached = true;
            continue;
          }

          // A destination other than this entity's transform belongs to something else, so that
          // character is left alone.
          if (chara.controls.destination != null && chara.controls.destination != this.entity.transform)
          {
            continue;
          }

          if (reachCondition(chara.transform, mover.destination))
          {
            mover.reached = true;
            continue;
          }

          // Reclaims the marker and reissues the move each frame until the character arrives.
          chara.controls.destination = entity.transform;

          if (chara.Standing)
          {
            UpdateRotation(chara, mover.destination);
          }

          if (!listening)
          {
            listening = true;
            Messenger.Listen += OnStoppedWalking;
          }

          mover.canSucceed = false;

          chara.TryMoveTo(mover.destination, () =>
            {
              mover.canSucceed = true;
            }
          );
        }
      }
    }

    void OnStoppedWalking(string format)
    {
      if (Status == Actions.Status.Running)
      {
        foreach (var pair in characters)
        {
          // The character name must appear exactly as given, while the phrase "stopped walking" is
          // matched in any letter case.
          if (
            format.Contains(pair.Key.name) &&
            format.ToLower().Contains("stopped walking") &&
            !Locks.IsLocked(pair.Key.name, root) &&
            !pair.Value.reached
          )
          {
            // The counter goes from 0 to 5 over the first five matching messages, and the sixth
            // message marks the character reached.
            if (pair.Value.stopCounter < stopThreshold)
            {
              pair.Value.stopCounter += 1;
              continue;
            }
            else
            {
              pair.Value.reached = true;
            }
          }
        }
      }
    }

    protected void UpdateRotation(Character character, Vector3 target)
    {
      var rotation = Quaternion.LookRotation(-character.transform.position + target);
      // Keeping only the y and w parts leaves the yaw, so the character turns without tilting.
      rotation = new Quaternion(0, rotation.y, 0, rotation.w);

      // At 60 frames per second the blend factor is 0.1, and it never exceeds 1.
      var speed = Mathf.Min(6f * Time.deltaTime, 1f);
      character.transform.rotation = Quaternion.Lerp(character.transform.rotation, rotation, speed);
    }

    protected override void OnStop()
    {
      WrapUp();
    }

    private void WrapUp()
    {
      foreach (var chara in characters.Keys)
      {
        // The marker is cleared only if this action still owns it.
        if (chara.controls.destination == this.entity.transform)
        {
          chara.controls.destination = null;
        }

        chara.controls.EnableNavMeshObstacle();
      }
      Messenger.Listen -= OnStoppedWalking;
    }

    protected override void OnFail()
    {
      WrapUp();
    }

    protected override void OnSucceed()
    {
      WrapUp();
    }
  }
}
