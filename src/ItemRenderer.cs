using UnityEngine;

/// <summary>
/// Shows one item prefab under Parent and spins it about its local Y axis while rendering is
/// enabled; Load and Unload switch the component on and off.
/// </summary>
public class ItemRenderer : MonoBehaviour
{
    [Header("References")]
    [SerializeField]
    private Transform Parent;
    [SerializeField]
    private ReflectionProbe Probe;

    private GameObject CurrentMesh; // Current mesh that's being rendered

    [Header("Properties")]
    [SerializeField]
    private float RotationSpeed = 90f;

    private void Awake()
    {
        // Starting disabled keeps Update from running before Load, when CurrentMesh is still null.
        Enable(false); // Disable the component
    }

    private void Update()
    {
        // Do not let the item rotate while the room is paused
        if (GameManager.Instance.CurrentRoom.IsPaused)
        {
            return;
        }

        // RotationSpeed is in degrees per second; at 90 a full turn takes four seconds regardless
        // of frame rate.
        CurrentMesh.transform.Rotate(0f, RotationSpeed * Time.deltaTime, 0f);
    }

    /// <summary>
    /// Enables or disables the rendering of an item
    /// </summary>
    /// <param name="Value">True if enabled, false if disabled</param>
    private void Enable(bool Value)
    {
        enabled = Value;
        Parent.gameObject.SetActive(Value);
    }

    /// <summary>
    /// Loads and renders the specified item
    /// </summary>
    /// <param name="ResourcePath">Path of the item to be rendered</param>
    public void Load(string ResourcePath)
    {
        // Load the prefab
        GameObject ItemAsset = Resources.Load<GameObject>(ResourcePath);

        // Load does not destroy an earlier mesh, so a second Load without Unload leaves the old
        // instance under Parent while only the newest one rotates.
        GameObject NewMesh = Instantiate(ItemAsset); // Load the mesh

        // Passing false keeps the prefab's local position, rotation and scale relative to Parent
        // instead of keeping its world placement.
        NewMesh.transform.SetParent(Parent, false); // Set the mesh as a child of the parent

        CurrentMesh = NewMesh; // Set the new mesh as the current mesh

        // Use the room's environment map
        Probe.customBakedTexture = GameManager.Instance.CurrentRoom.EnvironmentMap;

        Enable(true); // Enable rendering
    }

    /// <summary>
    /// Destroys the currently loaded item and disables rendering
    /// </summary>
    public void Unload()
    {
        // Destroy is deferred to the end of the frame, but disabling straight after stops Update
        // from touching the mesh meanwhile.
        Destroy(CurrentMesh);

        Enable(false); // Disable rendering
    }
}
