using UnityEngine;

[RequireComponent (typeof(UILabel))]
public class HUDFPS : MonoBehaviour {
	// Attach this to a UILabel to make a frames/second indicator.
	//
	// It calculates frames/second over each updateInterval,
	// so the display does not keep changing wildly.
	//
	// It is also fairly accurate at very low FPS counts (<10).
	// We do this not by simply counting frames per interval, but
	// by accumulating FPS for each frame. This way we end up with
	// correct overall FPS even if the interval renders something like
	// 5.5 frames.

	public float updateInterval = 0.2f;
	private float accum; // FPS accumulated over the interval
	private int frames; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	public TerrainLoader terrain;
	public bool ShowAllocated;
	public bool MemoryDump;
	private UILabel label;

	public bool isOpen;

	void Start() {
		timeleft = updateInterval;
		label = GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Binary units: 1048576 bytes shows as "1.00 MB", 1536 as "1.50 KB"; zero yields an empty
	/// string.
	/// </summary>
	string formatMemory(uint size)
	{
		if (size >= 1048576) {
			float mb = size/1048576.0F;
			return string.Format("{0:F2} MB", mb);
		} else if (size>=1024) {
			float kb = size/1024.0F;
			return string.Format("{0:F2} KB", kb);
		} else if (size==0) {
			return string.Empty;
		}
		return string.Format("{0} B", size);
	}
		
	string heapSize()
	{	
		uint x = UnityEngine.Profiler.usedHeapSize;
		return formatMemory(x);
	}
	
	/// <summary>
	/// Each FindObjectsOfType call scans every loaded object, so enabling ShowAllocated costs seven
	/// full scans per interval.
	/// </summary>
	string allocatedObjects()
	{
		
		return string.Format(@"
All: {0}
Text: {1}
Audio: {2}
Meshes: {3}
Mat: {4}
GO: {5}
, comp: {6}
", Object.FindObjectsOfType( typeof(UnityEngine.Object) ).Length,
			Object.FindObjectsOfType( typeof(Texture) ).Length,
			Object.FindObjectsOfType( typeof(AudioClip) ).Length,
			Object.FindObjectsOfType( typeof(Mesh) ).Length,
			Object.FindObjectsOfType( typeof(Material) ).Length,
			Object.FindObjectsOfType( typeof(GameObject) ).Length,
			Object.FindObjectsOfType( typeof(Component) ).Length);
	}	
	
	void Update() {
		FPS();
	}
		
	public void FPS () {
		// Update interval
		timeleft -= Time.deltaTime;
		// Summing per-frame FPS then dividing by frame count averages rates; frames of 0.1 s and
		// 0.3 s give (10 + 3.33) / 2 = 6.67 FPS. Scaling by timeScale makes it read zero while
		// paused.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
	
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 ) {

			//Camera Position
			Vector3 pos = Camera.mainCamera.transform.position;
			// Position is rounded to whole units for display.
			string loc = pos.ToString("F0");
            Resolution resolution = Screen.currentResolution;
            float diagonal = Mathf.Sqrt(resolution.width * resolution.width + resolution.height * resolution.height);
			
			//Calculate FPS 
			float fps = accum/frames;
			
			//Compose
			if( this.isOpen ){
				// Open mode shows FPS, chunk count, heap size and position; needs terrain and its
				// world assigned.
				string format  = string.Format("{0:F2} FPS\n{1} Chunks\n{2}\n{3}",fps, terrain.world.ChunkCount, heapSize(), loc);
				if (ShowAllocated){
					format += allocatedObjects();
				}
				label.text = format;
				
				if(fps < 10)
					label.color = Color.red;
				else if(fps < 20)
					label.color = Color.yellow;
				else
					label.color = Color.green;
				
				timeleft = updateInterval;
				accum = 0.0F;
				frames = 0;
			}
			
			else{
				// Closed mode shows only the camera position; the FPS value still drives the label
				// colour.
				string format  = string.Format(@"{0:F2} ", loc);
				if (ShowAllocated){
					format += allocatedObjects();
				}
				label.text = format;
				
			
				//Color FPS 
				if(fps < 10)
					label.color = Color.red;
				else if(fps < 20)
					label.color = Color.yellow;
				else
					label.color = Color.green;

				// Both branches reset the interval; without this the label would update every
				// frame and the average would keep growing.
				timeleft = updateInterval;
				accum = 0.0F;
				frames = 0;
			}
		}	
	}
}
