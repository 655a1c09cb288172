/*
 * Makes a house pulse between its own colour and a brightened blink colour, and paints it in a
 * visiting player's colour once players have stayed inside its trigger for requiredStayTime
 * seconds. Start adds a 5×5×5 trigger box, and its enter and exit events count players and drive
 * the sibling Porcentaje progress display. Update both animates the blink and adds up stay time.
 * Painting happens once: it stops blinking, applies the colour and credits the player's counter.
 */
using UnityEngine;

public class BlinkEffect : MonoBehaviour
{
    public Color blinkColor = Color.white;
    public float blinkSpeed = 3.0f;
    public float blinkIntensity = 1.5f;
    public float playerNearbyIntensity = 1.5f;

    private Renderer objRenderer;
    private Color originalColor;
    private Porcentaje porcentajeScript;

    private bool isBlinking = false;
    private int playersNearby = 0;
    private bool isPainted = false;
    private Color playerColor;
    private PlayerManager playerManager;
    private float playerStayTime = 0f;
    public float requiredStayTime = 10f;

    void Start()
    {
        objRenderer = GetComponent<Renderer>();
        if (objRenderer != null)
        {
            // Copies the material so colour changes affect only this object, not every renderer
            // sharing the asset.
            objRenderer.material = new Material(objRenderer.material);
            originalColor = objRenderer.material.color;
            // Scaling brightens the blink colour; white at intensity 1.5 gives 1.5 in each
            // channel, brighter than normal white.
            blinkColor *= blinkIntensity;
        }
        else
        {
            Debug.LogWarning("No se encontró Renderer en el objeto " + gameObject.name);
        }

        BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();
        boxCollider.isTrigger = true;
        boxCollider.size = new Vector3(5, 5, 5);

        porcentajeScript = GetComponent<Porcentaje>();
        if (porcentajeScript == null)
        {
            Debug.LogWarning("No se encontró el script Porcentaje en el objeto " + gameObject.name);
        }
    }

    public void StartBlinking()
    {
        isBlinking = true;
    }

    public void StopBlinking()
    {
        isBlinking = false;
        if (objRenderer != null)
        {
            objRenderer.material.color = originalColor;
        }
    }

    void Update()
    {
        if (isBlinking && objRenderer != null)
        {
            // PingPong sweeps 0 to 1 and back; at blinkSpeed 3 one full cycle takes about 0.67
            // seconds.
            float lerpValue = Mathf.PingPong(Time.time * blinkSpeed, 1);
            objRenderer.material.color = Color.Lerp(originalColor, blinkColor, lerpValue);
        }

        if (playersNearby > 0 && !isPainted)
        {
            // Stay time is only ever increased, so time spent over several separate visits adds up
            // toward requiredStayTime.
            playerStayTime += Time.deltaTime;
            if (playerStayTime >= requiredStayTime)
            {
                StopBlinking();
                objRenderer.material.color = playerColor;
                isPainted = true;
                if (playerManager != null)
                {
                    playerManager.IncrementCounter();
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {        
        if (other.CompareTag("Player") && !isPainted)
        {
            playersNearby++;
            // Only the most recent entering player is kept, so that player's colour and counter
            // receive the paint.
            playerManager = other.GetComponent<PlayerManager>();
            if (playerManager != null)
            {
                playerColor = playerManager.playerColor;
            }
            if (porcentajeScript != null)
            {
                porcentajeScript.StartFilling();
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playersNearby--;
            if (porcentajeScript != null && playersNearby <= 0)
            {
                porcentajeScript.StopFilling();
            }
        }
    }
}
