using UnityEngine;

/// <summary>
/// It has no fields and empty Start and Update, so it adds no behaviour.
/// </summary>
public class SaveLoad : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
