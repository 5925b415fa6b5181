/*
 * Every frame, this object's Text shows the health slider's value cut to a whole number, so 37.8
 * shows as Health: 37.
 */
using UnityEngine;
using UnityEngine.UI;

//show current health point with text
public class HealthPoint : MonoBehaviour
{
    private Text text;
    private Slider m_Slider;

    private void Start()
    {
        m_Slider = GameObject.FindWithTag("HealthUI").GetComponent<Slider>();

        text = GetComponent<Text>();
    }

    private void Update()
    {
        text.text = "Health: " + (int)m_Slider.value;
    }
}
