/*
 * A melee hitbox that sends Damage with 20 to enemy-tagged colliders and Activate to
 * PowerUp-tagged ones.
 */
using UnityEngine;

public class PlayerSlash : MonoBehaviour {
        
        // Use this for initialization
        void Start () {
                
        }

        void OnTriggerEnter2D(Collider2D col)
        {
                if (col.gameObject.tag == "enemy")
                {

                    
                    col.SendMessageUpwards("Damage", 20);
                }else if(col.gameObject.tag == "PowerUp")
                {
                        col.SendMessageUpwards("Activate");
                }
               
        }
        
}
