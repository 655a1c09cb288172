/*
 * Keeps a local count of painted houses and shows it as "Cabañas: n", starting at 0.
 */
using UnityEngine;
using TMPro;

public class CounterManager : MonoBehaviour
{
    private int counter = 0;

    [SerializeField]
    private TextMeshProUGUI counterText;

    void Start()
    {
        UpdateCounterText();
    }

    public void IncrementCounter()
    {
        counter++;
        UpdateCounterText();
    }

    private void UpdateCounterText()
    {
        counterText.text = "Cabañas: " + counter;
    }
}
