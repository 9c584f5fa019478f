using UnityEngine;
 
public class PlayerDisplay : MonoBehaviour {

    // Use this for initialization
    void Awake () {
       
   }

    // Use this for initialization
    void Start () {
        
    }

    // Update is called once per frame
    void Update () {
        
    }
    
    public void DisablePlayerScript(GameObject curPlayer)
    {
        // curPlayer must carry an Animation component, or this throws.
        Animation playerAnim = curPlayer.GetComponent<Animation>();
        playerAnim.enabled = false;

        var scripts = curPlayer.GetComponents<MonoBehaviour>();
        foreach(var script in scripts)
        {
            Destroy(script);
        }

        Destroy(curPlayer.GetComponent("ThirdPersonController"));
        // CharacterController is not a MonoBehaviour, so the loop above does not remove it.
        Destroy(curPlayer.GetComponent<CharacterController>());
    }  
    
}
