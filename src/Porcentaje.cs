/*
 * Shows a percentage text and a filling image that count up from 0 to 100 over fillDuration
 * seconds while filling is on. It then displays "Done!" and hides both a second later. Progress is
 * kept when filling stops, so later calls resume from the same value, and once done it never
 * restarts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Porcentaje : MonoBehaviour
{
    [SerializeField]
    private float fillDuration = 10f; // Tiempo en segundos para llenar el 100%

    [SerializeField]
    private TextMeshProUGUI porcentajeText; // Referencia al objeto de texto del porcentaje

    [SerializeField]
    private Image image; // Referencia a la imagen que llenará el 100%

    private bool isFilling = false; // Para saber si estamos llenando el porcentaje
    private bool isDone = false; // Indica si ya se alcanzó el 100%
    private float currentValue; // El valor actual del llenado
    private float fillSpeed; // Velocidad de llenado

    /// <summary>
    /// Derives the rate once; with fillDuration 10 the value rises 10 percent per second.
    /// </summary>
    void Start()
    {
        // Calculamos la velocidad de llenado
        fillSpeed = 100f / fillDuration;

        // Inicialmente, ocultamos el porcentaje y la imagen
        porcentajeText.gameObject.SetActive(false);
        image.gameObject.SetActive(false);
    }

    void Update()
    {
        // The limit ends updates after the value passes 100; at 99.9 one more frame may reach
        // 100.1, which shows "Done!" once.
        if (isFilling && currentValue <= 100)
        {
            currentValue += fillSpeed * Time.deltaTime; // Llenar el porcentaje con el tiempo
            porcentajeText.text = ((int)currentValue).ToString() + "%"; // Actualizar el texto
            image.fillAmount = currentValue / 100f; // Llenar la imagen proporcionalmente

            if (currentValue > 100)
            {
                porcentajeText.text = "Done!";
                isDone = true;
                StartCoroutine(HideElementsAfterDelay(1f)); 
            }
        }
    }

    public void StartFilling()
    {
        if (!isDone)
        {
            isFilling = true;
            porcentajeText.gameObject.SetActive(true);
            image.gameObject.SetActive(true);
        }
    }

    public void StopFilling()
    {
        // Filling always pauses, but once done the elements stay visible so "Done!" can finish
        // showing.
        isFilling = false;
        if (!isDone)
        {
            porcentajeText.gameObject.SetActive(false);
            image.gameObject.SetActive(false);
        }
    }

    private IEnumerator HideElementsAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        porcentajeText.gameObject.SetActive(false);
        image.gameObject.SetActive(false);
    }
}
