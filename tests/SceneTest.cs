using System.Reflection;
using UnityEngine;
using Xunit;

// The tests share the engine stand-in's static scene, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: each one starts from an empty scene, with no analytics events sent.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Clear();
        GAManager.DesignEvents.Clear();
    }

    /// <summary>
    /// Fills each unset public Transform and GameObject field of the component with a fresh object
    /// named after the field, as a scene would have them wired.
    /// </summary>
    protected static T Fill<T>(T component) where T : Component
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.GetValue(component) != null)
                continue;
            if (field.FieldType == typeof(GameObject))
                field.SetValue(component, new GameObject(field.Name));
            else if (field.FieldType == typeof(Transform))
                field.SetValue(component, new GameObject(field.Name).transform);
        }
        return component;
    }
}
