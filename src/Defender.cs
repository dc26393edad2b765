/*
 * Places a defender character around the basket and makes it defend. Init rebuilds the character
 * from CharacterManager and adds colliders to its pelvis and hands. The hands also get kinematic
 * bodies and DefenderHandHasTouchedBall, which reports contact. Init then starts the defense clip
 * at a chosen phase, optionally attaches a DefenderThief, and adds a projector kept above a named
 * bone. Update keeps the defender between basket and shooter at distanceFromBasket, turned about
 * the basket by angleOffset and facing the shooter.
 */
using UnityEngine;

public class Defender : MonoBehaviour {
    public enum LEFTRIGHT {left, right};
    
    public CharacterManager.TYPE type;
    
    public LEFTRIGHT leftOrRight;
    
    
    [HideInInspector]
    public Animation defenderAnimation;
    public string idleClipName;
    public string defenseClipName;
    [HideInInspector]
    public float angleOffset;
    [HideInInspector]
    public float distanceFromBasket;
    public Transform basketTransfRef;
    
    private GameObject defenderCharacter;
    
    [HideInInspector]
    public float startAnimRelStep;
    
    [HideInInspector]
    public bool isAThief;
    public float courseSpeed;
    
    private DefenderThief thief;
    
    public bool isAthiefStealing {
        get {return thief != null && thief.animStarted;}
    }
    
    public GameObject projectorPrefab;
    private GameObject projectorGO;
    
    public string targetTransformProjector;
    
    
   
    public void Init() {
        // The old character and projector are destroyed first so that repeated Init calls do not
        // stack copies. For type none nothing is rebuilt.
        Destroy(defenderCharacter);
        
        Destroy(projectorGO);
        
        if(type == CharacterManager.TYPE.none)
            return;
        
        defenderCharacter = CharacterManager.manager.GetPrefabFromResources(type);
        defenderCharacter.transform.parent = transform;
        defenderCharacter.transform.localPosition = Vector3.zero;
        defenderCharacter.transform.localEulerAngles = Vector3.zero;
        defenderCharacter.transform.localScale = Vector3.one;
        
        Character charac = defenderCharacter.GetComponent<Character>();
        
        // The pelvis gets only a collider.
        BoxCollider bxCollider = charac.bassinRef.gameObject.AddComponent<BoxCollider>();
        bxCollider.size = new Vector3(1.78f,0.25f,0.375f);
        bxCollider.center = Vector3.zero;
        
        bxCollider = charac.leftHandRef.gameObject.AddComponent<BoxCollider>();
        bxCollider.size = new Vector3(1.30f,0.18098327f,0.6f);
        bxCollider.center = new Vector3(-0.60f,0f,0f);
        
        // The hand bodies are kinematic and ignore gravity, so they follow the animation rather
        // than physics.
        charac.leftHandRef.gameObject.AddComponent<Rigidbody>();
        charac.leftHandRef.rigidbody.isKinematic = true;
        charac.leftHandRef.rigidbody.useGravity = false;
        
        charac.leftHandRef.gameObject.AddComponent<DefenderHandHasTouchedBall>();
        
        bxCollider = charac.rightHandRef.gameObject.AddComponent<BoxCollider>();
        bxCollider.size = new Vector3(1.30f,0.18098327f,0.6f);
        bxCollider.center = new Vector3(-0.60f,0f,0f);
        
        charac.rightHandRef.gameObject.AddComponent<Rigidbody>();
        charac.rightHandRef.rigidbody.isKinematic = true;
        charac.rightHandRef.rigidbody.useGravity = false;
        charac.rightHandRef.gameObject.AddComponent<DefenderHandHasTouchedBall>();
        
        
        
        
        defenderAnimation = defenderCharacter.animation;
        
        // startAnimRelStep is a fraction of the clip: 0.5 starts the defense halfway through.
        defenderAnimation[defenseClipName].time = defenderAnimation[defenseClipName].length * startAnimRelStep;
        
        
        
        defenderAnimation.Play(defenseClipName);
        
        if(isAThief) {
            thief = defenderCharacter.AddComponent<DefenderThief>();
            thief.speed = courseSpeed;
            // The thief circles opposite to the sign of angleOffset, so a positive offset gives
            // -1.
            thief.coefCircleDirection = -Mathf.Sign(angleOffset);
            thief.leftOrRight = leftOrRight;
        }
        
        
        
        
        projectorGO = Instantiate(projectorPrefab) as GameObject;
        projectorGO.transform.parent = transform;
        KeepAboveObject kao = projectorGO.GetComponent<KeepAboveObject>();
        // The projector follows the bone found by name anywhere under the character and sits 1
        // unit above it.
        kao.target = Tools.FindChildRecursive(defenderCharacter.transform,targetTransformProjector);
        kao.posOffset = new Vector3(0f,1f,0f);
        
        Projector p = projectorGO.GetComponent<Projector>();
        p.farClipPlane = 3.0f;
    }
    
    public void StopDefender() {
        defenderAnimation.CrossFade(idleClipName);

    }
    
    void Start () {
        // Any basketTransfRef set in the inspector is replaced by the object named BasketTarget.
        basketTransfRef = GameObject.Find("BasketTarget").transform;
    }
    
    void Update () 
    {
        if(type == CharacterManager.TYPE.none)
           return;
        // Once the thief has started its run, this component no longer positions the defender.
        if(thief && thief.animStarted)
            return;
        
        Vector3 basketGroundPos = new Vector3(basketTransfRef.position.x,0f,basketTransfRef.position.z);
        
        // With the basket at the origin, the shooter at (0,0,10) and a distance of 3, the defender
        // goes to (0,0,3) before it is turned by angleOffset.
        transform.position = basketGroundPos + (ShooterManager.manager.transform.position - basketGroundPos).normalized * distanceFromBasket;
        transform.RotateAround(basketGroundPos,Vector3.up,angleOffset);
        
        transform.LookAt(ShooterManager.manager.transform);
        
    }
}
