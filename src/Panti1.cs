/*
 * After a random delay between minWaitTime and maxWaitTime, makes this object opaque, moves it
 * forward for 0.75 s and then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Panti1 : MonoBehaviour
{
    public float speed = 5.0f;
    public float maxWaitTime = 0.3f;
    public float minWaitTime;
    private Material cubeMaterial;

    void Start()
    {
        cubeMaterial = GetComponent<Renderer>().material;
        StartCoroutine(WaitAndMove());
    }

    IEnumerator WaitAndMove()
    {
        float waitTime = Random.Range(minWaitTime , maxWaitTime);
        yield return new WaitForSeconds(waitTime);

        StartCoroutine(MoveAndDestroy());
    }

    IEnumerator MoveAndDestroy()
    {
       

        Color color = cubeMaterial.color;
        color.a = 1;
        cubeMaterial.color = color;

        float elapsedTime = 0f;
        while (elapsedTime < 0.75f)
        {
            // Translate defaults to local space, so the object follows its own facing. At speed 5
            // it covers about 3.75 units.
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        Destroy(gameObject);
    }

}
