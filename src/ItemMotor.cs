/*
 * Moves a loose object each frame: gravity, or waterGravity inside a liquid block, is added to
 * velocity, the controller moves it, and velocity is recomputed from the distance actually
 * travelled so blocked motion is dropped. Friction scaled to the frame rate is then applied. A
 * collision while groundFriction is 1 or more, or while the speed is above a nonzero
 * stickyVelocity, freezes the object by disabling both the controller and this component.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;

[AddComponentMenu("Physics/Item Motor")]
[RequireComponent(typeof(AABBCharacterController))]
public class ItemMotor : MonoBehaviour
{
    /// <summary>
    /// Friction values are fractions per frame at this rate; multiplying by BASE_FPS * deltaTime
    /// keeps them per 60th of a second, giving a factor of 2 at 30 fps.
    /// </summary>
    const float BASE_FPS = 60;
	
	public TerrainLoader terrainLoader;
    public bool grounded = false;
	public float gravity = 9.8f;
	/// <summary>
	/// Negative, so inside liquid the velocity gains upward speed instead of falling.
	/// </summary>
	public float waterGravity = -2f;
    public Vector3 velocity = Vector3.zero;
	/// <summary>
	/// Zero turns off the speed test for sticking.
	/// </summary>
	public float stickyVelocity;

    //percent of lost velocity per frame when on ground
	public float groundFriction = 0.1f;
    //percent of lost velocity per frame when in fluid
    public float waterFriction = 0.3f;
    //percent of lost velocity per frame when in air
	public float airFriction = 0.001f;
    public float elasticity = 0.5f;


	Transform tr;
	AABBCharacterController controller;

	void Start()
	{
		tr = transform;
		controller = GetComponent< AABBCharacterController >();
		if (terrainLoader == null)
		{
			GameObject terrainGO = GameObject.FindGameObjectWithTag("Terrain");
			terrainLoader = terrainGO.GetComponent<TerrainLoader>();
		}
	}
	
	void Update()
	{
        if (!controller.enabled || Inventory.isPaused) return;
		Block block = terrainLoader.world[
			Mathf.FloorToInt(tr.position.x), 
			Mathf.FloorToInt(tr.position.y) ,
			Mathf.FloorToInt(tr.position.z)];
        
		bool isLiquid = block.IsLiquid;
        float gravity = isLiquid ? waterGravity : this.gravity;
        velocity -= Vector3.up * gravity * Time.deltaTime;
        // Holds the position before the move, not a velocity.
        Vector3 oldVelocity = tr.position;
        CollisionFlags flags = controller.Move(velocity*Time.deltaTime);
        Vector3 newVelocity = tr.position;
        velocity = (newVelocity - oldVelocity) / Time.deltaTime;
        
        Vector3 newVelo = Vector3.zero;
        grounded = false;
        
        if (isLiquid) {
        	newVelo += -velocity * waterFriction * (BASE_FPS * Time.deltaTime);
        }
        else {
        	newVelo += -velocity * airFriction * (BASE_FPS * Time.deltaTime);
        }
        
        if (flags != CollisionFlags.None) {
	        float velo = velocity.sqrMagnitude;
	        float stickyVelo = stickyVelocity * stickyVelocity;         
        	if (groundFriction >= 1 || (velo > stickyVelo && stickyVelo > 0))
        	{
	            velocity = Vector3.zero;
	            controller.enabled = false;
	            enabled = false;
	            return;
            }
        
        	// Floor or ceiling contact slows only horizontal motion; any other contact slows all
        	// three axes.
        	if ( (flags & CollisionFlags.Below) != 0 )
            {
                grounded = true;
            	newVelo += new Vector3(-velocity.x,0,-velocity.z) * groundFriction * (BASE_FPS * Time.deltaTime);
	        }		
            else if ((flags & CollisionFlags.Above) != 0) {
               newVelo += new Vector3(-velocity.x,0,-velocity.z) * groundFriction * (BASE_FPS * Time.deltaTime);
            }
	        else
	        {
	            newVelo += new Vector3(-velocity.x,-velocity.y,-velocity.z) * groundFriction * (BASE_FPS * Time.deltaTime);
	        }
        }
        
        //按照计算的速度运动
        if (velocity.sqrMagnitude > newVelo.sqrMagnitude)
        {
          	// Friction is applied only while it is smaller than the velocity; otherwise the
          	// velocity is zeroed so friction never reverses the motion.
          	velocity += newVelo;      
        }
        else
        {
        	velocity = Vector3.zero;
        }
	}
}
