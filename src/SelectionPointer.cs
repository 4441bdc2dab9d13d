/*
 * Empty marker component that TypingText disables and re-enables together with its button.
 */
using UnityEngine;

public class SelectionPointer : MonoBehaviour
{
}
