using UnityEngine;


/// 플레이어 이동 시 지형에 따라 걷기/달리기 발소리를 재생합니다.
public class FootstepController : MonoBehaviour
    {
    // ■ 음악 조정 (Inspector에서 입력) 
    // [음악 조정]타이틀
    [Header("Footstep Sounds - Run/Walk")]
    public AudioClip grassWalk;
    public AudioClip grassRun;
    public AudioClip gravelWalk;
    public AudioClip gravelRun;
    public AudioClip waterWalk;
    public AudioClip waterRun;
    public AudioClip hardFloorWalk;
    public AudioClip hardFloorRun;

    // 재생 볼륨 (0 ~ 1)
    public float volume = 0.5f;

    // 볼륨 페이드 전환 속도
    public float fadeSpeed = 2f;

    /// ■ 에디터 상에서 설정해야하는 객체 (타이틀)
    // [이동 설정]타이틀
    [Header("Movement")]

    // 걷기/달리기 판단 기준속도
    public float walkThreshold = 0.1f;  // 현재 Normal 이속 0.1f 

    // RUN SPEED 보다 최대 속도 낮게
    public float runThreshold = 4f;

    // 발소리 전환 쿨타임
    private float switchCooldown = 0.3f;

    // 속도
    public float speedSmooth = 10f;

    // 로컬 플레이어 AudioSource 관리
    private AudioSource audioSource;
    private Transform playerTransform;
    private Vector3 lastPosition;
    private float speed;
    private string currentMaterial = "";
    private bool wasRunning = false;

    // Terrain
    private Terrain _terrain;

    // 지형 이름 상수 (alphamap 기반값 체크 대비)
    private const string GRASS = "Grass";
    private const string GRAVEL = "Gravel";
    private const string WATER = "Water";
    private const string HARDFLOOR = "HardFloor";

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        // The source starts silent and fades in once movement is detected.
        audioSource.loop = true;
        audioSource.volume = 0f;

        audioSource.spatialBlend = 1f;

        playerTransform = transform;
        lastPosition = playerTransform.position;
        // Only the first Terrain found at start is sampled.
        _terrain = FindFirstObjectByType<Terrain>();
    }

    void Update()
    {
        // 실제 이동 속도 계산

        Vector3 curVelocity = (playerTransform.position - lastPosition) / Time.deltaTime;
        speed = curVelocity.magnitude;
        lastPosition = playerTransform.position;

        // Hysteresis: with runThreshold 4, running starts above 4.8 and stops below 3.2.
        bool isMoving = speed > walkThreshold;
        bool isRunning;
        // 히스테리시스: "달리기 감지" / "달리기 유지"를 다른 조건으로 설정

        if (wasRunning)
            isRunning = speed > runThreshold - 0.8f;
        else
            isRunning = speed > runThreshold + 0.8f;

        // 지형에 따른 걷기, 달리기 소음 구분
        string material = DetectMaterial();

        // When stopped, the clip fades out and is stopped below 0.01 volume. Running state resets,
        // so the next run must exceed the upper threshold.
        if (!isMoving)
        {
            // 페이드 아웃 후 정지
            audioSource.volume = Mathf.Lerp(audioSource.volume, 0f, Time.deltaTime * fadeSpeed);
            if (audioSource.volume < 0.01f && audioSource.isPlaying)
            {
                audioSource.Stop();
            }
            wasRunning = false;
            return;
        }
        // 속도에 따른 볼륨 조절
        float speedFactor = Mathf.Lerp(0.3f, 1f, Mathf.InverseLerp(walkThreshold, runThreshold, speed));
        float targetVolume = volume * speedFactor;
        

        // 지연된 지면판정(측정)
        // 지형 또는 걷기/달리기 바뀌었는데 지연 완료했으면 AudioClip 교체)
        if (material != currentMaterial || wasRunning != isRunning || !audioSource.isPlaying)
        {
            // State is committed only on a successful swap. A missing clip, or a change that maps
            // to the same clip, is retried every frame. The initial 0.3 delays the first clip.
            // A clip stopped after a halt plays again once moving.
            if (switchCooldown <= 0)
            {
                AudioClip clip = GetClipForMaterial(material, isRunning);
                if (clip != null && (clip != audioSource.clip || !audioSource.isPlaying))
                {
                    currentMaterial = material;
                    wasRunning = isRunning;
                    audioSource.clip = clip;
                    audioSource.Play();
                    switchCooldown = 0.2f; // 쿨다운 초기화
                }
            }
        }

        // This keeps decreasing below zero while moving, so the next swap is immediate.
        switchCooldown -= Time.deltaTime;

        // 볼륨을 부드럽게 보간
        audioSource.volume = Mathf.Lerp(audioSource.volume, targetVolume, Time.deltaTime * fadeSpeed);
    }

    // 지형 + 걷기/달리기 별 AudioClip 매핑
    AudioClip GetClipForMaterial(string material, bool running)
    {
        switch (material)
        {
            case GRASS: return running ? grassRun : grassWalk;
            case GRAVEL: return running ? gravelRun : gravelWalk;
            case WATER: return running ? waterRun : waterWalk;
            case HARDFLOOR: return running ? hardFloorRun : hardFloorWalk;
            default: return null;
        }
    }

    // Terrain 밟은 지형 분석
    string DetectMaterial()
    {
        // 1. 레이캐스트로 바닥 Collider 판별
        Ray ray = new Ray(transform.position + Vector3.up * 0.5f, Vector3.down);
        // The ray starts 0.5 above and reaches 5, so any non-terrain collider up to 4.5 below the
        // feet counts as hard floor.
        if (Physics.Raycast(ray, out RaycastHit hit, 5f))
        {
            // 단순 Collider라면 HardFloor
            if (!(hit.collider is TerrainCollider))
                return HARDFLOOR;
        }

        if (_terrain == null) return HARDFLOOR; // Terrain도 없으면 안전 기본값

        // Position is normalized to 0–1 across the terrain size.
        Vector3 terrainPos = transform.position - _terrain.transform.position;
        Vector2 mapPos = new Vector2
        (
            terrainPos.x / _terrain.terrainData.size.x,
            terrainPos.z / _terrain.terrainData.size.z
        );

        if (mapPos.x < 0 || mapPos.x > 1 || mapPos.y < 0 || mapPos.y > 1)
            return HARDFLOOR; // Terrain 범위를 넘어가면 HardFloor

        // Terrain 텍스처스 값 가져오기
        var splatData = _terrain.terrainData.GetAlphamaps(
            (int)(mapPos.x * _terrain.terrainData.alphamapWidth),
            (int)(mapPos.y * _terrain.terrainData.alphamapHeight),
            1, 1
        );

        float maxVal = 0;
        int maxIndex = 0;
        // The dominant layer wins. Ties keep the lower index, and all-zero weights pick layer 0.
        for (int i = 0; i < _terrain.terrainData.terrainLayers.Length; i++)
        {
            float val = splatData[0, 0, i];
            if (val > maxVal) { maxVal = val; maxIndex = i; }
        }

        // Names are matched in order, so a name containing both "grass" and "rock" is Grass.
        // Unmatched names fall back to Grass.
        string layerName = _terrain.terrainData.terrainLayers[maxIndex].name.ToLower();
        if (layerName.Contains("grass") || layerName.Contains("dirt")) return GRASS;
        if (layerName.Contains("gravel") || layerName.Contains("sand") || layerName.Contains("rock")) return GRAVEL;
        if (layerName.Contains("water") || layerName.Contains("aqua")) return WATER;

        return GRASS;
    }
}
