/*
 * Collectible extra life that blinks between flashColor and white while the game is unpaused. When
 * an InkCollector-tagged collider enters its trigger, it spawns its particle, adds one to
 * Singleton.lives and destroys itself.
 */
using UnityEngine;

public class OneUp : MonoBehaviour
{    
    public Color flashColor;    
    bool otherColor;
    float counter;
    public GameObject myParticle;
    public AudioClip ding;

    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale > 0)
        {
            counter += Time.deltaTime * 10;

            // counter grows by 10 per second, so the rounded value hits a multiple of 4 every 0.4
            // s for about 0.1 s, toggling the color on each frame in that window.
            if (Mathf.Round(counter) % 4 == 0)
            {
                otherColor = !otherColor;
            }
            if (otherColor)
            {
                renderer.material.color = flashColor;
            }
            else
            {
                renderer.material.color = Color.white;
            }
        }
        
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "InkCollector")
        {
            print("picked up 1up!");
            Instantiate(myParticle, transform.position, Quaternion.identity);
            Singleton.lives++;
            Destroy(gameObject);
        }
    }
 
}
