/*
 * Shows a row of up to three result stars parented to the main camera. The instance whose ID is
 * set to 0 clones itself at two locators on its first Update, then reveals each entry of
 * starObjects in turn after a countdown. The value stored under "starstoadd" decides how many of
 * them are granted. After GoDown(Transform) is called, each star waits a delay set by its ID, then
 * either flies to a copy of that transform and adds a star, or fades out if it was not granted.
 * Holding the left mouse button doubles most timers and motion speeds.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class StarIcon : MonoBehaviour
{
	/// <summary>
	/// Index of the next starObjects entry to reveal; only the ID 0 instance advances it.
	/// </summary>
	private int atIndex = 0;
	public int myID;

	private bool clonesDone;
	private Renderer myRenderer;

	public ParticleSystem[] appearEffects;
	public ParticleRenderer[] legacyAppearEffects;
	public Material failMaterial;

	public Renderer[] myGlows;

	public ParticleRenderer transformationParticle;

	//0, 1, 2 star objects							 
	private Array starObjects = new Array();
	private float delayCounter;

	private int starsToAdd;

	private bool goDown;
	private Transform myDestination;
	private float goDownDelay;
	private bool downSFXplayed;

	public bool isGranted;

	/// <summary>
	/// Alpha of a failed star while it fades; Appear(false) replaces it with the fail material's
	/// alpha.
	/// </summary>
	private float cAlpha = 0.5f;

	/// <summary>
	/// Puts this object into starObjects ahead of the clones, so with ID 0 it is revealed first.
	/// </summary>
	public  void Settings ( int idVal  ){
		
		this.myID = idVal;
		this.starObjects.Add( this.gameObject  );
	}
	
	public  void Awake (){
		
		// Every instance starts as 1, so only one later given 0 (for example through Settings)
		// runs the reveal sequence.
		this.myID = 1;
		this.atIndex = 0;
		this.delayCounter = 1f;
		
		this.transform.parent = Camera.main.transform;
		
		this.clonesDone = false;
		
		this.myRenderer  = (GetComponent( typeof ( Renderer ) )  as Renderer);
		
		this.myRenderer.enabled = false;
	}
	
	public  void GoDown ( Transform where  ){
		
		if (!this.goDown)
		{
			// Works on a hidden, rotated copy of where, so the passed transform is never moved;
			// the copy is destroyed on arrival or at the end of the fade.
			this.myDestination = (Object.Instantiate( where, where.position, where.rotation )  as Transform);
			this.myDestination.renderer.enabled = false;
			
			this.myDestination.Rotate( 0, 0, -90 );
			this.myDestination.Rotate( -10, 0, 0 );
			
			// Staggers departures by ID: 0 waits 0.5 s, 1 waits 0.75 s, 2 waits 1 s; any other ID
			// keeps its current delay.
			switch (this.myID)
			{
				case 0:
					
				
					this.goDownDelay = 0.5f;
				
				break;
				
				case 1: 
				
					this.goDownDelay = 0.75f;
			
					
					break;
				
					case 2: 
					
					this.goDownDelay= 1f;	
				
				break;	
				
			}
			// Once set, later calls are ignored, so the destination copy is made only once.
			this.goDown = true;
		}
	}
	
	public  void GoDown (){
		
		if (this.isGranted)
		{
			if (!this.downSFXplayed)
			{
				SfxClips.instance.PlaySfx(SoundEffect.medalFly);
				this.downSFXplayed = true;
			}
			
			float lerpSpeed = 2f;
			float lerpRotSpeed = 2.5f;
				
			if( Input.GetMouseButton(0) )
			{
				lerpSpeed *= 2f;
				lerpRotSpeed *= 2f;
			}
			
			// Lerp by deltaTime times speed moves a fraction of the remaining gap each frame; at
			// 60 fps and speed 2 that is about 3.3%, so the star eases in.
			this.transform.position = Vector3.Lerp(this.transform.position, this.myDestination.position, Time.deltaTime * lerpSpeed);
			this.transform.rotation = Quaternion.Lerp(this.transform.rotation, this.myDestination.rotation, Time.deltaTime * lerpRotSpeed);	
			
			float distance = (this.transform.position - myDestination.position).magnitude;
			
			// Arrival within 0.5 units ends the flight: this star is destroyed and the new star is
			// counted.
			if (distance < 0.5f)
			{
				SfxClips.instance.PlaySfx(SoundEffect.medalHitMeter);
				MissionState.sb.FlashGoldBar(true);
				
				Destroy( this.myDestination.gameObject );
				
				Instantiate ( this.transformationParticle, this.transform.position, this.transform.rotation);
				
				Destroy( this.gameObject );
				
				MissionState.addNewStar();
			}
		}
		else
		{
			float currentAlpha = this.cAlpha;
			Color halo = myRenderer.material.color;
			halo.a = currentAlpha;
			myRenderer.material.color = halo;
			
			float downSpeed = 1f;
			if(Input.GetMouseButton(0))
				downSpeed *= 2f;
			// With cAlpha at 0.5 and no mouse button held, the fade lasts about 0.5 s.
			cAlpha -= Time.deltaTime*downSpeed;
			
			if(cAlpha <= 0 )
			{
				Destroy( this.myDestination.gameObject );
				Destroy ( this.gameObject );
			}
		}
		
	}
	
	public  void Update (){
		
		if (this.goDown)
		{
			if (this.goDownDelay <= 0)
			{
				this.GoDown();
			}
			else
			{
				this.goDownDelay -= Time.deltaTime;
			}
			
		}
		
		
		if (this.myID == 0)
		{
			if (!this.clonesDone)
			{
				
				// Runs once; the clones' IDs are assigned after Instantiate, so their own Awake
				// value of 1 is overwritten.
				GameObject leftStarLoc = (Object.Instantiate( this.gameObject, GameState.instance.starLocatorB.position, GameState.instance.starLocatorB.rotation ) as GameObject);
				GameObject rightStarLoc = (Object.Instantiate( this.gameObject, GameState.instance.starLocatorC.position, GameState.instance.starLocatorC.rotation) as GameObject);
				
				(leftStarLoc.GetComponent( typeof ( StarIcon ) ) as StarIcon).myID = 1;
				(rightStarLoc.GetComponent( typeof ( StarIcon ) )  as StarIcon).myID = 2;
				
				this.starObjects.Add( leftStarLoc  );
				this.starObjects.Add( rightStarLoc );
				
				this.clonesDone = true;
			}
			else
			
			{
				
				// The first reveal waits the 1 s set in Awake, later ones 0.35 s; holding the
				// mouse button halves both.
				if (this.atIndex < this.starObjects.length)
				{
					if (this.delayCounter > 0)
					{
						if( Input.GetMouseButton(0) )
							this.delayCounter -= Time.deltaTime*2f;
						else
							this.delayCounter -= Time.deltaTime;
					}
					else
					{
						bool result = true;
						
						// Reread on every reveal; for example, with starsToAdd 2, indexes 0 and 1
						// are granted and index 2 fails.
						this.starsToAdd = System.Convert.ToInt32( TempData.getItem( "starstoadd" ) );
						
						if (this.atIndex > this.starsToAdd - 1)
						{
							result = false;
							
							SfxClips.instance.PlaySfx(SoundEffect.medalNotAcquired);
						}
						else
						{
							switch (this.atIndex)
							{
								case 0:
								
									SfxClips.instance.PlaySfx(SoundEffect.medalAcquired1);
								
								break;
								case 1:
								
									SfxClips.instance.PlaySfx(SoundEffect.medalAcquired2);
								
								break;
								case 2:
								
									SfxClips.instance.PlaySfx(SoundEffect.medalAcquired3);
								
								break;
								
							}
						}
						
						((this.starObjects[this.atIndex] as GameObject).GetComponent( typeof ( StarIcon ) ) as StarIcon ).Appear( result );
						this.atIndex += 1;
						
						this.delayCounter = 0.35f;
					}
						
							
				}
			}
			
		}
			
	}
	
	/// <summary>
	/// A granted star spawns its effects and turns on two glows; a failed one swaps to
	/// failMaterial, whose alpha seeds the fade.
	/// </summary>
	public  void Appear ( bool granted  ){
		
		this.isGranted = granted;
		
		if (!this.isGranted)
		{
			this.myRenderer.material = this.failMaterial;
			this.cAlpha = failMaterial.color.a;
		}
		else
		{
			if (this.appearEffects.Length > 0)
			{
				for( int i = 0 ; i < this.appearEffects.Length ; i++ )
				{
					Instantiate( this.appearEffects[i],this.transform.position,this.transform.rotation );
				}
			}
		
			if (this.legacyAppearEffects.Length > 0)
			{
				for( int i = 0 ; i < this.legacyAppearEffects.Length ; i++ )
				{
					Instantiate( this.legacyAppearEffects[i],this.transform.position,this.transform.rotation );
				}
			}
			
			this.myGlows[0].enabled = true;
			this.myGlows[1].enabled = true;
		}
		
		
		this.myRenderer.enabled = true;
		
	}
	
}
