/*
 * Switches the player camera between first and third person and, in third person, pulls the camera
 * in so it stays in front of solid terrain. The mode lives in a static flag behind the first
 * property, shared by every instance; Start sets first person and ChangeView flips it. While the
 * component is enabled, ThroughWall runs every 0.2 seconds after a 2-second delay and applies the
 * mode, using RayCastForSolid to measure free space behind the player.
 */
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class LDBthirdViewControl : MonoBehaviour {

	public static LDBthirdViewControl instance;

    public Transform rayEnd;
    public Transform rayOrigin;

    float d;
	IWorld world;

	/// <summary>
    /// 是否第一人称视角
    /// </summary>
    static bool First;

    public bool first
    {
        get
        {
            return First;
        }
        set
        {
            First = value;
        }
    }

	public GameObject playerModel;

	public GameObject RadarPointsCamera;
	public GameObject HitLableCamera;
	public GameObject VehiclesCamera;
	public GameObject HandToolsCamera;

	public static Transform _this;

	void Awake () {
		instance = this;
	}
	void Start () {
        first = true;
        RadarPointsCamera.SetActive(true);
        HitLableCamera.SetActive(true);
        VehiclesCamera.SetActive(true);
        HandToolsCamera.SetActive(true);
        GetComponent<Camera>().enabled = false;
        _this = transform;
	}

	void OnEnable()
	{
        InvokeRepeating("ThroughWall", 2, 0.2f);
	}
    void Update()
    {
    }

	  //穿墙
    void ThroughWall()
    {
        if (first)
        {
            RadarPointsCamera.SetActive(true);
            HitLableCamera.SetActive(true);
            VehiclesCamera.SetActive(true);
            HandToolsCamera.SetActive(true);
            GetComponent<Camera>().enabled = false;
            transform.localPosition = Vector3.zero;
            playerModel.SetActive(false);
            Camera.main.GetComponent<CameraEffect>().enabled = true;
        }
        else
        {
            Camera.main.GetComponent<CameraEffect>().enabled = false;
            RadarPointsCamera.SetActive(false);
            HitLableCamera.SetActive(false);
            VehiclesCamera.SetActive(false);
            HandToolsCamera.SetActive(false);
            GetComponent<Camera>().enabled = true;
            if (!playerModel.activeSelf)
            {
                playerModel.SetActive(true);
            }

            // Distance to the nearest solid block minus 1.5, floored at 0, cut to a whole number
            // by the uint cast, then clamped to 0.3–4. A hit at 3.7 gives 2.2, then 2, so the
            // camera sits at z -2; no hit returns 100, giving 4.
            d = (uint)Mathf.Max(0, RayCastForSolid(rayOrigin.position, rayEnd.position) - 1.5f);
            d = Mathf.Clamp(d, 0.3f, 4);

            if (d > 4) { transform.localPosition = new Vector3(0, 0, -4f); }
            else transform.localPosition = new Vector3(0, 0, d * -1);
        }

    }
    void ChangeView(bool bo)
    {
        // Passing true selects third person.
        first = !bo;
    }
    void OnDisable()
    {
        CancelInvoke();
    }

	 public float RayCastForSolid(Vector3 start, Vector3 end)
    {
        Vector3 delta = end - start;
        // Kept squared and compared with squared distances to block centres, so a square root is
        // taken only once a solid block is found.
        float maxDist = delta.sqrMagnitude;


        foreach (RayTracer.Hit h in RayTracer.trace(start, delta))
        {
            double dx = (h.x + 0.5) - start.x;
            double dy = (h.y + 0.5) - start.y;
            double dz = (h.z + 0.5) - start.z;
            double dist = dx * dx + dy * dy + dz * dz;
            if (dist > maxDist)
            {
                return 100;
            }
            if (world == null)
            {
                world = MasterDatabase.instance.terrain.world;
            }
            if (world[h.x, h.y, h.z].IsSolid)
                return Mathf.Sqrt((float)dist);
        }
        return 100;
    }
}
