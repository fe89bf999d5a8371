using com.puzzle.minigame.manager;
using UnityEngine;

/// <summary>
/// Empty component; it only imports the manager namespace.
/// </summary>
public class TestListrener : MonoBehaviour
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
