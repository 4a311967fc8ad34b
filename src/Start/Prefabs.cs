using System;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;
using UnityEngine;
using UnityEngine.AI;

namespace Renlavex.Start
{
    /// <summary>
    /// The prefabs the story creates from, as blank placeholders for the project's models: the objects, transforms
    /// and components the scripts look up on them, with no art (blank materials, meshes and textures where a field
    /// must hold one). Each is registered as a resource under the name the code asks PrefabManager for.
    /// </summary>
    internal static class Prefabs
    {
        /// <summary>
        /// The body types CreateCharacter makes characters from.
        /// </summary>
        internal static readonly string[] BodyTypes = { "Female16", "Male16", "Female25", "Male25", "Female40", "Male40", "Female70", "Male70" };

        /// <summary>
        /// The item types the code creates (BuiltInCommunication, Test).
        /// </summary>
        internal static readonly string[] ItemTypes = { "Bottle", "Potion", "Sword" };

        // how long each animation state of a body or a piece of furniture lasts, in seconds
        const float AnimationLength = 0.5f;

        const float EyeHeight = 1.6f;

        internal static void Register()
        {
            foreach (var type in BodyTypes)
            {
                Resources.Register(type, Body(type));
            }

            Resources.Register("Test", Test());
            Resources.Register("City", City());
            Resources.Register("Blacksmith", Blacksmith());
            Resources.Register("AlchemyShop", AlchemyShop());

            foreach (var type in ItemTypes)
            {
                Resources.Register(type, Item(type));
            }

            foreach (var effect in Enum.GetNames(typeof(Effects)))
            {
                Resources.Register(effect, Particles(effect));
            }
            Resources.Register("ClickParticle", Particles("ClickParticle"));
        }

        #region Bodies

        /// <summary>
        /// A character's body: hands with palms, eyes, skin and naked renderers, the outfits and hair styles
        /// Customization switches, the follow-camera rig with its two mouse looks, the focus and icon cameras,
        /// an animator whose states report to CharacterAnimation, the nav-mesh agent and obstacle, and the sphere
        /// that other characters and positions notice.
        /// </summary>
        static GameObject Body(string type)
        {
            var body = new GameObject(type);
            var root = body.transform;
            var character = body.AddComponent<Character>();
            character.profile.age = int.Parse(new string(type.Where(char.IsDigit).ToArray()));

            if (type.StartsWith("Female"))
            {
                Child("Female", root);
            }

            var head = Child("Head", root, new Vector3(0f, EyeHeight, 0f));
            var eyes = Child("Eyes", head, new Vector3(0f, 0f, 0.1f));
            var eyeRenderer = eyes.gameObject.AddComponent<MeshRenderer>();
            eyeRenderer.sharedMaterial = BlankMaterial("Eyes");
            character.Serialize("eyes", eyes);
            body.AddComponent<EyeColor>().Serialize("eyes", new List<Renderer> { eyeRenderer });
            body.AddComponent<CharacterIK>().Serialize("head", head);

            Child("palm", Child("hand_l", root, new Vector3(-0.3f, 0.9f, 0.1f)));
            Child("palm", Child("hand_r", root, new Vector3(0.3f, 0.9f, 0.1f)));

            // the face's blend shapes are the expressions, in the order of Customization.Expressions
            var bodyMesh = new Mesh { name = type };
            foreach (var expression in Enum.GetNames(typeof(Customization.Expressions)))
            {
                bodyMesh.AddBlendShapeFrame(expression, 100f, new Vector3[0], new Vector3[0], new Vector3[0]);
            }
            var skin = Skinned("Skin", root, bodyMesh, "Body_Skin");
            var naked = Skinned("Naked", root, bodyMesh, "Body_Skin");

            var outfits = new List<Customization.OutfitGroup>();
            foreach (Outfits outfit in Enum.GetValues(typeof(Outfits)))
            {
                var clothes = outfit == Outfits.NAKED ? naked.gameObject : Part(outfit.ToString(), root, false);
                outfits.Add(new Customization.OutfitGroup { name = outfit.ToString(), outfit = outfit, gameObjects = new List<GameObject> { clothes } });
            }

            // bald and shaved have no hair of their own: they take the others off
            var hairStyles = new List<Customization.HairGroup>();
            foreach (HairStyles style in Enum.GetValues(typeof(HairStyles)))
            {
                var hair = style == HairStyles.BALD || style == HairStyles.SHAVED ? null : Part("Hair" + style, head, false);
                hairStyles.Add(new Customization.HairGroup { name = style.ToString(), style = style, hair = hair });
            }

            body.AddComponent<Customization>()
                .Serialize("outfits", outfits)
                .Serialize("hairStyles", hairStyles)
                .Serialize("blendshapeObjects", new List<GameObject> { skin.gameObject });

            Parts(character, EyeHeight);
            character.FocusCamera.LookAt = head;

            // follow mode: the mouse turns the body and tilts the camera rig around the head
            AddMouseLook(body, MouseLook.RotationAxes.MouseX);
            var pivot = Child("CameraPivot", root, new Vector3(0f, EyeHeight, 0f));
            AddMouseLook(pivot.gameObject, MouseLook.RotationAxes.MouseY);
            var rig = Child("CameraRig", pivot, new Vector3(0f, 0.4f, -3f)).gameObject.AddComponent<CinemachineStateDrivenCamera>();
            rig.LookAt = head;
            rig.Follow = root;
            rig.enabled = false;

            var animator = States(body, Enum.GetNames(typeof(Character.Animations)));
            animator.AddBehaviour(ScriptableObject.CreateInstance<CharacterAnimationState>());
            animator.AddBehaviour(ScriptableObject.CreateInstance<LeavesStanding>());
            animator.SetBool("Standing", true);

            body.AddComponent<NavMeshAgent>().enabled = false;
            body.AddComponent<NavMeshObstacle>().enabled = true;

            var sphere = body.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.center = new Vector3(0f, 1f, 0f);
            sphere.radius = 0.5f;

            body.AddComponent<Sound>();

            character.animation = body.GetComponent<CharacterAnimation>();
            character.controls = body.GetComponent<CharacterControls>();
            return body;
        }

        /// <summary>
        /// What the body's animator controller does on its own: sitting, lying down and kneeling leave the body
        /// not standing (the code stands it again after Getup, in StandUp and Character.StandUp; Revive doesn't,
        /// so dying leaves it standing).
        /// </summary>
        sealed class LeavesStanding : StateMachineBehaviour
        {
            static readonly int[] States = new[] { Character.Animations.Sit, Character.Animations.Lying, Character.Animations.Kneel }
                .Select(z => Animator.StringToHash(z.ToString())).ToArray();

            public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
            {
                if (States.Contains(stateInfo.shortNameHash))
                {
                    animator.SetBool("Standing", false);
                }
            }
        }

        /// <summary>
        /// A mouse look, off until the input gives the character's camera to the mouse.
        /// </summary>
        static void AddMouseLook(GameObject owner, MouseLook.RotationAxes axes)
        {
            var look = owner.AddComponent<MouseLook>();
            look.axes = axes;
            look.enabled = false;
        }

        static SkinnedMeshRenderer Skinned(string name, Transform parent, Mesh mesh, string material)
        {
            var renderer = Child(name, parent).gameObject.AddComponent<SkinnedMeshRenderer>();
            renderer.sharedMesh = mesh;
            renderer.sharedMaterial = BlankMaterial(material);
            return renderer;
        }

        /// <summary>
        /// A rendered part (an outfit, a hair style), hidden until Customization shows it.
        /// </summary>
        static GameObject Part(string name, Transform parent, bool active)
        {
            var part = Child(name, parent).gameObject;
            part.AddComponent<MeshRenderer>().sharedMaterial = BlankMaterial(name);
            part.SetActive(active);
            return part;
        }

        #endregion

        #region Places

        /// <summary>
        /// The place CreatePlace(Test, Test) makes for the test experience manager, with its position NPC.
        /// </summary>
        static GameObject Test()
        {
            var place = Place("Test");
            Trigger(Position("NPC", place.transform, new Vector3(2f, 0f, 2f), 180f, null));
            return place.gameObject;
        }

        /// <summary>
        /// The town square: the doors of the four houses.
        /// </summary>
        static GameObject City()
        {
            var place = Place("City");
            Door("GreenHouseDoor", place.transform, new Vector3(-6f, 0f, 8f), 0f);
            Door("BrownHouseDoor", place.transform, new Vector3(6f, 0f, 8f), 0f);
            Door("BlueHouseDoor", place.transform, new Vector3(-6f, 0f, -8f), 180f);
            Door("RedHouseDoor", place.transform, new Vector3(6f, 0f, -8f), 180f);
            return place.gameObject;
        }

        /// <summary>
        /// The smithy: its two doors, a chest, a table and a chair.
        /// </summary>
        static GameObject Blacksmith()
        {
            var place = Shop("Blacksmith");

            var chest = Furniture<Furniture>("Chest", place.transform, new Vector3(4f, 0f, 3f), 0f, new Vector3(1f, 0.8f, 0.6f), true);
            chest.agentOpenAnimation = Character.Animations.OpenChest;
            chest.agentCloseAnimation = Character.Animations.CloseChest;
            Arrow(chest.transform, new Vector3(0f, 0f, -1f), 0f);

            // a table with two spots for items, each reached from the floor in front of it
            var table = Furniture<Surface>("Table", place.transform, new Vector3(-4f, 0f, 3f), 0f, new Vector3(1.6f, 0.8f, 0.8f), false);
            foreach (var x in new[] { -0.4f, 0.4f })
            {
                var spot = Child(x < 0f ? "Left" : "Right", table.transform, new Vector3(x, 0.8f, 0f));
                spot.gameObject.AddComponent<SurfacePosition>();
                Arrow(spot, new Vector3(0f, -0.8f, -1f), 0f);
            }

            // a chair facing the room: one sits where its arrow stands
            var chair = Furniture<Seat>("Chair", place.transform, new Vector3(-4f, 0f, 0f), 180f, new Vector3(0.5f, 1f, 0.5f), false);
            Child("Seat", chair.transform).gameObject.AddComponent<SeatPosition>();
            Arrow(chair.transform, new Vector3(0f, 0f, 0.4f), 0f);

            return place.gameObject;
        }

        /// <summary>
        /// The alchemist's shop: its two doors.
        /// </summary>
        static GameObject AlchemyShop()
        {
            return Shop("AlchemyShop").gameObject;
        }

        static Place Shop(string name)
        {
            var place = Place(name);
            Door("Door", place.transform, new Vector3(0f, 0f, -6f), 180f);
            Door("BackDoor", place.transform, new Vector3(0f, 0f, 6f), 0f);
            return place;
        }

        /// <summary>
        /// What every place has: its spawn, its tracking camera, its day and night lights, and a floor to click on.
        /// </summary>
        static Place Place(string name)
        {
            var place = new GameObject(name).AddComponent<Place>();
            var root = place.transform;

            Child("Spawn", root);

            var camera = Child("Camera", root, new Vector3(0f, 6f, -9f)).gameObject.AddComponent<CinemachineVirtualCamera>();
            camera.enabled = false;
            place.Camera = camera;

            Child("DayTime", root).gameObject.AddComponent<Light>();
            var night = Child("NightTime", root).gameObject;
            night.AddComponent<Light>();
            night.SetActive(false);

            var ground = Child("Ground", root).gameObject.AddComponent<BoxCollider>();
            ground.center = new Vector3(0f, -0.05f, 0f);
            ground.size = new Vector3(20f, 0.1f, 20f);

            return place;
        }

        /// <summary>
        /// A door out of the place, its front (+z) facing out: one goes through it from its In position inside
        /// to its Out position outside; its arrow is where a character opens it from, and its Default position
        /// tells when a character arrives at it.
        /// </summary>
        static Portal Door(string name, Transform parent, Vector3 position, float yaw)
        {
            var door = Furniture<Portal>(name, parent, position, yaw, new Vector3(1.2f, 2.2f, 0.2f), true);
            door.agentOpenAnimation = Character.Animations.Open;

            door.Serialize("inPosition", Position("In", door.transform, new Vector3(0f, 0f, -1.2f), 180f, door.gameObject).transform);
            door.Serialize("outPosition", Position("Out", door.transform, new Vector3(0f, 0f, 1.2f), 0f, door.gameObject).transform);
            Arrow(door.transform, new Vector3(0f, 0f, -0.8f), 0f);
            Trigger(Position("Default", door.transform, new Vector3(0f, 0f, -0.8f), 0f, door.gameObject));

            return door;
        }

        /// <summary>
        /// A piece of furniture with its body (a renderer and a collider the size of it); with an animation,
        /// it opens and closes.
        /// </summary>
        static T Furniture<T>(string name, Transform parent, Vector3 position, float yaw, Vector3 size, bool animated) where T : Furniture
        {
            var furniture = Child(name, parent, position, yaw).gameObject.AddComponent<T>();

            Part("Mesh", furniture.transform, true);
            var collider = furniture.gameObject.AddComponent<BoxCollider>();
            collider.center = new Vector3(0f, size.y / 2f, 0f);
            collider.size = size;

            if (animated)
            {
                States(furniture.gameObject, new[] { "Open", "Close" });
            }

            Parts(furniture, size.y);
            return furniture;
        }

        static Position Position(string name, Transform parent, Vector3 position, float yaw, GameObject associatedObject)
        {
            var spot = Child(name, parent, position, yaw).gameObject.AddComponent<Position>();
            spot.Serialize("associatedObject", associatedObject);
            return spot;
        }

        /// <summary>
        /// The position notices the characters that come in and go out; clicks go through it.
        /// </summary>
        static void Trigger(Position position)
        {
            position.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
            var collider = position.gameObject.AddComponent<BoxCollider>();
            collider.isTrigger = true;
            collider.center = new Vector3(0f, 1f, 0f);
            collider.size = new Vector3(1.5f, 2f, 1.5f);
        }

        #endregion

        #region Items and effects

        /// <summary>
        /// An item: its mesh, the offsets of the mesh in a hand and on a surface, its image for the list, and a collider
        /// to click it by.
        /// </summary>
        static GameObject Item(string type)
        {
            var item = new GameObject(type).AddComponent<Item>();
            var root = item.transform;

            Part("Mesh", root, true);
            Child("HandPosition", root);
            Child("SurfacePosition", root);
            item.image = new Texture2D(64, 64) { name = type };

            var collider = item.gameObject.AddComponent<BoxCollider>();
            collider.center = new Vector3(0f, 0.15f, 0f);
            collider.size = new Vector3(0.2f, 0.3f, 0.2f);

            item.Serialize("effectPosition", Child("EffectPosition", root, new Vector3(0f, 0.15f, 0f)));
            return item.gameObject;
        }

        static GameObject Particles(string name)
        {
            var effect = new GameObject(name);
            effect.AddComponent<ParticleSystem>();
            return effect;
        }

        #endregion

        /// <summary>
        /// An entity's own parts: where its effects appear, the camera that focuses on it and the one that renders its icon.
        /// </summary>
        static void Parts(Entity entity, float height)
        {
            var root = entity.transform;
            entity.Serialize("effectPosition", Child("EffectPosition", root, new Vector3(0f, height * 0.6f, 0f)));

            var focus = Child("FocusCamera", root, new Vector3(0f, height, 1.5f), 180f).gameObject.AddComponent<CinemachineVirtualCamera>();
            focus.enabled = false;
            entity.FocusCamera = focus;

            var icon = Child("Icon", root, new Vector3(0f, height, 1f), 180f).gameObject.AddComponent<Camera>();
            icon.cullingMask = 1 << LayerMask.NameToLayer(SceneExtensions.FocusLayer);
            icon.gameObject.AddComponent<FocusCamera>();
            entity.Serialize("icon", icon);
        }

        /// <summary>
        /// An animator whose controller has a state, and a clip, for each name.
        /// </summary>
        static Animator States(GameObject owner, IEnumerable<string> states)
        {
            var animator = owner.AddComponent<Animator>();
            animator.runtimeAnimatorController = new RuntimeAnimatorController
            {
                name = owner.name,
                animationClips = states.Select(state => new AnimationClip { name = state, length = AnimationLength }).ToArray()
            };
            return animator;
        }

        static void Arrow(Transform parent, Vector3 position, float yaw)
        {
            Child("Arrow", parent, position, yaw).gameObject.AddComponent<Arrow>();
        }

        static Transform Child(string name, Transform parent)
        {
            return Child(name, parent, Vector3.zero);
        }

        static Transform Child(string name, Transform parent, Vector3 localPosition, float yaw = 0f)
        {
            var child = new GameObject(name).transform;
            child.SetParent(parent, false);
            child.localPosition = localPosition;
            child.localRotation = Quaternion.Euler(0f, yaw, 0f);
            return child;
        }

        static Material BlankMaterial(string name)
        {
            return new Material(Shader.Find("Standard")) { name = name };
        }
    }
}
