using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Item : MonoBehaviour
{
    public AudioSource Tri_SE;
    public AudioSource Wax_SE;
    public GameObject RedAura;
    public GameObject GreenAura;
    public GameObject RedTimer;
    public GameObject RedTimer2;
    public GameObject GreenTimer;
    public GameObject GreenTimer2;
    public GameObject TextTri;
    public GameObject TextWax;
    private Coroutine greenRoutine;
    private Coroutine redRoutine;

    // Start is called before the first frame update
    void Start()
    {
        // All power-up visuals start hidden and are shown only for 15 s after a pickup.
        RedAura.SetActive(false);   //RedAura•\Ž¦‚Ìì¬
        GreenAura.SetActive(false); //GreenAura•\Ž¦‚Ìì¬
        RedTimer.SetActive(false);  //RedTimer•\Ž¦‚Ìì¬
        RedTimer2.SetActive(false); //RedTimer2•\Ž¦‚Ìì¬
        GreenTimer.SetActive(false);    //GreenTimer•\Ž¦‚Ìì¬
        GreenTimer2.SetActive(false);   //Greentimer2•\Ž¦‚Ìì¬
        TextTri.SetActive(false);   //TextTri•\Ž¦‚Ìì¬
        TextWax.SetActive(false);   //TextWax•\Ž¦‚Ìì¬
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Tri"))
        {

            Tri_SE.Play();  //Tri_SE‚ð–Â‚ç‚·
            // The pickup is destroyed so its trigger can't fire again.
            Destroy(other.gameObject);
            GreenAura.SetActive(true);  //GreenAura•\Ž¦
            GreenTimer.SetActive(true); //GreenTimer•\Ž¦
            GreenTimer2.SetActive(true);    //GreenTimer2•\Ž¦
            TextTri.SetActive(true);    //TextTri•\Ž¦
            // A later pickup stops the earlier countdown, so the set shows 15 s from the last one.
            if (greenRoutine != null) StopCoroutine(greenRoutine);
            greenRoutine = StartCoroutine(DeactivateGreenAuraAfterDelay(15));  //15•b‚ÉGreenAura‚ð”ñ•\Ž¦
    }
        if (other.gameObject.CompareTag("Wax"))
        {
            Wax_SE.Play();  //Wax_SE‚ð–Â‚ç‚·
            Destroy(other.gameObject);
            RedAura.SetActive(true);    //RedAura•\Ž¦
            RedTimer.SetActive(true);   //RedTimer•\Ž¦
            RedTimer2.SetActive(true);  //RedTimer2•\Ž¦
            TextWax.SetActive(true);    //TextWax•\Ž¦
            if (redRoutine != null) StopCoroutine(redRoutine);
            redRoutine = StartCoroutine(DeactivateRedAuraAfterDelay(15));    //15•b‚ÉRedAura‚ð”ñ•\Ž¦
        }
    }
    /// <summary>
    /// WaitForSeconds uses scaled time, so the countdown pauses while Time.timeScale is 0. It also
    /// stops if this object is deactivated or destroyed, leaving the set shown.
    /// </summary>
    IEnumerator DeactivateGreenAuraAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay); //15•b•Ò‚Â

        GreenAura.SetActive(false); //GreenAura”ñ•\Ž¦
        GreenTimer.SetActive(false);    //GreenTimer”ñ•\Ž¦
        GreenTimer2.SetActive(false);   //GreenTimer2”ñ•\Ž¦
        TextTri.SetActive(false);   //TextTri”ñ•\Ž¦
    }
    IEnumerator DeactivateRedAuraAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay); //15•b•Ò‚Â

        RedAura.SetActive(false);   //RedAura”ñ•\Ž¦
        RedTimer.SetActive(false);  //RedTimer”ñ•\Ž¦
        RedTimer2.SetActive(false); //RedTimer2”ñ•\Ž¦
        TextWax.SetActive(false);   //TextWax”ñ•\Ž¦
    }

}
