/*
 * Closes the generic container base over AlriLin.OfferEvent as a concrete component class with no
 * members of its own.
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
    /// An empty menu path hides this class from Unity's Add Component menu.
    /// </summary>
    [AddComponentMenu("")]
    public class Generated_AlriLin_OfferEvent_MonoBehaviourStorage : fiPropertyDrawerMonoBehaviorContainer<AlriLin.OfferEvent>
    {
    }
}
