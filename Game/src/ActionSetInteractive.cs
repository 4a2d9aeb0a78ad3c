/*
 * An action behaviour that adds nothing to its ActionBehaviour base.
 */
using AdvancedInspector;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Serialization;

public class ActionSetInteractive : ActionBehaviour
{ }
