/*
 * Builds by reflection the object tree MainGamePanel would get from a scene. Create makes a
 * GameObject for a type, adds the type as a component, and recurses into the type's serialized
 * fields. The constructor then sorts the panel's fields into the views and the box, and takes the
 * box's button and spine so Program can reach them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Qarth;
using Spine.Unity;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Example
{
    /// <summary>
    /// What the scene holds: the main game panel with its six button views and the reward box,
    /// inactive. Each serialized field gets an object of its own, filled in as Unity's loader would.
    /// </summary>
    public class Scene
    {
        public MainGamePanel Panel;
        public List<MainGameButtonView> Views = new List<MainGameButtonView>();
        public FlyableBox Box;
        public Button BoxButton;
        public SkeletonGraphic BoxSpine;

        public Scene()
        {
            Panel = (MainGamePanel)Create(typeof(MainGamePanel), "MainGamePanel");
            // Every serialized panel field that is not the FlyableBox is cast to
            // MainGameButtonView, so a serialized panel field of any other type would make this
            // cast throw.
            foreach (FieldInfo field in SerializedFields(typeof(MainGamePanel)))
            {
                if (field.FieldType == typeof(FlyableBox))
                {
                    Box = (FlyableBox)field.GetValue(Panel);
                }
                else
                {
                    Views.Add((MainGameButtonView)field.GetValue(Panel));
                }
            }
            // Takes the box's first serialized field as its Button and the second as its
            // SkeletonGraphic; if FlyableBox's fields come in another order, these casts throw.
            BoxButton = (Button)SerializedFields(typeof(FlyableBox))[0].GetValue(Box);
            BoxSpine = (SkeletonGraphic)SerializedFields(typeof(FlyableBox))[1].GetValue(Box);
        }

        /// <summary>
        /// Only private or other non-public instance fields marked [SerializeField] are returned;
        /// public fields and private fields of base classes are not.
        /// </summary>
        private static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (field.IsDefined(typeof(SerializeField), false))
                {
                    fields.Add(field);
                }
            }
            return fields;
        }

        private static Component Create(Type type, string name)
        {
            GameObject go = new GameObject(name);
            // For RectTransform or any type it derives from, such as Transform, the GameObject's
            // own transform is used instead of adding a component.
            Component component = type.IsAssignableFrom(typeof(RectTransform)) ? go.transform : go.AddComponent(type);
            if (name == "m_Button")
            {
                // The upgrade button carries its image, drawn as "main_btn", and the hold-to-repeat
                // behaviour.
                go.AddComponent<Image>().sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("main_btn");
                go.AddComponent<ButtonClickStay>();
            }
            if (type == typeof(FlyableBox))
            {
                go.SetActive(false);
            }
            foreach (FieldInfo field in SerializedFields(type))
            {
                // Each field gets a freshly built object, and recursion ends only at types that
                // have no serialized fields of their own.
                field.SetValue(component, Create(field.FieldType, field.Name));
            }
            return component;
        }
    }
}
