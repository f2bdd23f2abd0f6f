/*
 * ShowHints is a coroutine that shows each hint for three seconds, then loops back to the first,
 * endlessly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class hintLoading : MonoBehaviour
{
    public string[] hints;

    public IEnumerator ShowHints()
    {
        for (int i = 0; ; i = (i + 1) % hints.Length)
        {
            GetComponent<Text>().text = hints[i];
            yield return new WaitForSeconds(3f);
        }
    }
}
