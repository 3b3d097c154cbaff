/*
 * Shows one character model through a preview camera onto a RawImage and spins it when the user
 * drags. SetCharacter replaces the held instance. It moves the instance into this object's scene,
 * makes its Rigidbody kinematic, clears its tag, removes PlayerAnimation and puts the whole
 * hierarchy on the charPreview layer. The drag handlers add mouse movement to targetRotation, and
 * Update slerps the model toward it. A render texture is made only when the camera has none, and
 * only that one is destroyed here.
 */
using UnityEngine;

public class CharacterPreview : MonoBehaviour
{
    [Header("Camera Settings")]
    [SerializeField] private Camera previewCamera;
    [SerializeField]
    private UnityEngine.UI.RawImage previewImage;

    [Header("Rotation Settings")]
    [SerializeField] private float rotateSpeed = 2f;
    /// <summary>
    /// Multiplied by deltaTime to get the slerp fraction. At 8 and 60 fps, each frame covers about
    /// 0.13 of the remaining angle.
    /// </summary>
    [SerializeField] private int rotationSmoothness = 8;
    private Quaternion targetRotation = Quaternion.identity;
    private Quaternion currentRotation = Quaternion.identity;
    /// <summary>
    /// The single model instance. It is destroyed before a new one is made, and on clear, disable
    /// and destroy.
    /// </summary>
    private GameObject currentCharacter;
    private bool isDragging = false;
    private float lastMouseX;
    private RenderTexture createdTexture;

    void Start()
    {
        if (previewCamera != null && previewCamera.targetTexture == null)
        {
            // A 512x512 texture with a 16-bit depth buffer.
            previewCamera.targetTexture = createdTexture = new UnityEngine.RenderTexture(512, 512, 16);
        }

        if (previewImage != null && previewCamera != null)
        {
            previewImage.texture = previewCamera.targetTexture;
        }
    }

    public void SetCharacter(GameObject characterPrefab)
    {
        if (currentCharacter != null)
            Destroy(currentCharacter);

        if (characterPrefab == null)
            return;

        // ✅ PREVIEW KAMERASININ BULUNDUĞU SAHNEYE INSTANTIATE ET!
        var previewScene = gameObject.scene;

        // Instantiated in the active scene, then moved into the scene that holds this component
        // and its camera.
        currentCharacter = Instantiate(
            characterPrefab,
            Vector3.zero,
            Quaternion.identity
        );

        UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(
            currentCharacter,
            previewScene
        );

        currentCharacter.transform.SetParent(null);


        var rb = currentCharacter.GetComponent<Rigidbody>();
        if (rb != null)
        {
            // Kinematic with no gravity, so physics never moves the displayed model.
            rb.isKinematic = true;
            rb.useGravity = false;
        }

        // ✅ TAG'İ REMOVE ET (EĞERLİYSE)
        currentCharacter.tag = "Untagged";

        // DontSave keeps the preview instance out of saved scenes.
        currentCharacter.hideFlags = HideFlags.DontSave;

        currentCharacter.transform.position = new Vector3(0, 0, 5);
        currentCharacter.transform.rotation = Quaternion.identity;


        var animator = currentCharacter.GetComponent<PlayerAnimation>();
        if (animator != null)
            Destroy(animator);

        // Applied to every child too, so the whole model is on the layer the preview camera draws.
        int previewLayer = LayerMask.NameToLayer("charPreview");
        SetLayerRecursive(currentCharacter, previewLayer);
    }

    public void ClearPreview()
    {
        if (currentCharacter != null)
        {
            Destroy(currentCharacter);
            currentCharacter = null;
        }
    }

    private void SetLayerRecursive(GameObject obj, int layer)
    {
        obj.layer = layer;
        foreach (Transform child in obj.transform)
        {
            SetLayerRecursive(child.gameObject, layer);
        }
    }

    public void OnDragBegin()
    {
        isDragging = true;
        // Reads the legacy Input mouse position, not the Input System.
        lastMouseX = Input.mousePosition.x;
    }

    public void OnDragEnd()
    {
        isDragging = false;
    }

    public void OnDrag()
    {
        if (!isDragging) return;

        float deltaX = Input.mousePosition.x - lastMouseX;
        // Each pixel of horizontal motion adds rotateSpeed degrees about Y. For example, 10 px at
        // speed 2 adds 20 degrees.
        targetRotation = targetRotation * Quaternion.Euler(0, deltaX * rotateSpeed, 0);

        lastMouseX = Input.mousePosition.x;
    }

    void Update()
    {
        // Smoothing goes on after the drag ends, until the model reaches the target rotation.
        if (isDragging || currentRotation != targetRotation)
        {
            // Yumuşatma (smoothening) uygular
            currentRotation = Quaternion.Slerp(currentRotation, targetRotation, 
                Time.deltaTime * rotationSmoothness);

            if (currentCharacter != null)
            {
                currentCharacter.transform.rotation = currentRotation;
            }
        }
    }

    private void OnDestroy()
    {
        ClearPreview();
        // Only the texture made here is released; one set on the camera belongs to the scene.
        if (createdTexture != null)
            Destroy(createdTexture);
    }

    private void OnDisable()
    {
        ClearPreview();
    }

    private void OnApplicationQuit()
    {
        ClearPreview();
    }

    /// <summary>
    /// OnEnable runs before Start, so Start usually finds the texture already assigned and skips
    /// making another.
    /// </summary>
    private void OnEnable()
    {
        // Canvas aktifleştiğinde kamerayı ve RawImage'ı yeniden ayarla
        if (previewCamera != null && previewCamera.targetTexture == null)
        {
            previewCamera.targetTexture = createdTexture = new RenderTexture(512, 512, 16);
        }

        if (previewImage != null && previewCamera != null)
        {
            previewImage.texture = previewCamera.targetTexture;
        }
    }
}
