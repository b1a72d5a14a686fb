using Ionic.Zlib;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no behaviour; attaching it only adds an empty per-frame Update call.
/// </summary>
public class TestCompression : MonoBehaviour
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
