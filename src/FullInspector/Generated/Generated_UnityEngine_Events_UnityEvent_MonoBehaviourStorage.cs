/*
 * Closes the generic container base over UnityEngine.Events.UnityEvent as a concrete component
 * class that adds no members.
 */
using System;
using System.Xml.Serialization;
using FullInspector;
using FullInspector.Internal;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace FullInspector.Generated {
    /// <summary>
    /// Passing an empty path keeps this component out of Unity's Add Component menu.
    /// </summary>
    [AddComponentMenu("")]
    public class Generated_UnityEngine_Events_UnityEvent_MonoBehaviourStorage : fiPropertyDrawerMonoBehaviorContainer<UnityEngine.Events.UnityEvent>
    {
    }
}
