/*
 * A CarCamera subclass that declares no members of its own.
 */
using UnityEngine;

public class BOCarCamera : CarCamera
{
}
