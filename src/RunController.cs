/*
 * A lazily created singleton component that persists across scene loads and has no members of its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;

public class RunController : AutoCreateInstance<RunController>
{
}
