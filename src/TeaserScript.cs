/*
 * Drives a key-operated teaser scene. Start slows every animator in MyAnimators to 0.3 speed. Each
 * key from Q to O shows one of nine scene objects and hides the other eight. A fires trigger "S"
 * on HeycdarCqam, and Space stops audio source p. Every key block sets all nine objects, so the
 * last block that runs alone decides what is visible.
 */
using UnityEngine;

public class TeaserScript : MonoBehaviour
{

    public Animator[] MyAnimators;
    public GameObject Asghar;
    public GameObject Afghan;
    public GameObject Anita;
    public GameObject Heydar;
    public GameObject Hoshang;
    public GameObject PesarJavan;
    public GameObject Logo;
    public GameObject sosn;
    public GameObject meckanic;
    public Animator HeycdarCqam;
    public AudioSource p;

    // Use this for initialization
    void Start()
    {
        // Speed 0.3 plays each animation at 30% rate, so a 2-second clip takes about 6.7 seconds.
        for (int i = 0; i < MyAnimators.Length; i++)
        {
            MyAnimators[i].speed = 0.3f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Keys are checked independently in the order Q, W, E, R, T, Y, U, I, O. If two are
        // pressed in one frame, the later block's object is the one left showing. Q shows Afghan
        // only.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Asghar.SetActive(false);
            Afghan.SetActive(true);
            Anita.SetActive(false);
            Heydar.SetActive(false);
            sosn.SetActive(false);
            Hoshang.SetActive(false);
            PesarJavan.SetActive(false);
            Logo.SetActive(false);
            meckanic.SetActive(false);
        }

        // W shows Anita only.
        if (Input.GetKeyDown(KeyCode.W))
        {
            Asghar.SetActive(false);
            Afghan.SetActive(false);
            Anita.SetActive(true);
            Heydar.SetActive(false);
            sosn.SetActive(false);
            Hoshang.SetActive(false);
            PesarJavan.SetActive(false);
            Logo.SetActive(false);
            meckanic.SetActive(false);
        }

        // E shows Asghar only.
        if (Input.GetKeyDown(KeyCode.E))
        {
            Asghar.SetActive(true);
            Afghan.SetActive(false);
            Anita.SetActive(false);
            Heydar.SetActive(false);
            Hoshang.SetActive(false);
            sosn.SetActive(false);
            PesarJavan.SetActive(false);
            Logo.SetActive(false);
            meckanic.SetActive(false);
        }

        // R shows Heydar only.
        if (Input.GetKeyDown(KeyCode.R))
        {
            Asghar.SetActive(false);
            Afghan.SetActive(false);
            Anita.SetActive(false);
            Heydar.SetActive(true);
            sosn.SetActive(false);
            Hoshang.SetActive(false);
            PesarJavan.SetActive(false);
            Logo.SetActive(false);
            meckanic.SetActive(false);
        }

        // T shows Hoshang only.
        if (Input.GetKeyDown(KeyCode.T))
        {
            Asghar.SetActive(false);
            Afghan.SetActive(false);
            Anita.SetActive(false);
            Heydar.SetActive(false);
            sosn.SetActive(false);
            Hoshang.SetActive(true);
            PesarJavan.SetActive(false);
            Logo.SetActive(false);
            meckanic.SetActive(false);
        }

        // Y shows sosn only.
        if (Input.GetKeyDown(KeyCode.Y))
        {
            Asghar.SetActive(false);
            Afghan.SetActive(false);
            Anita.SetActive(false);
            Heydar.SetActive(false);
            Hoshang.SetActive(false);
            PesarJavan.SetActive(false);
            Logo.SetActive(false);
            sosn.SetActive(true);
            meckanic.SetActive(false);
        }

        // U shows PesarJavan only.
        if (Input.GetKeyDown(KeyCode.U))
        {
            Asghar.SetActive(false);
            Afghan.SetActive(false);
            Anita.SetActive(false);
            Heydar.SetActive(false);
            Hoshang.SetActive(false);
            PesarJavan.SetActive(true);
            Logo.SetActive(false);
            sosn.SetActive(false);
            meckanic.SetActive(false);
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            Asghar.SetActive(false);
            Afghan.SetActive(false);
            Anita.SetActive(false);
            Heydar.SetActive(false);
            Hoshang.SetActive(false);
            PesarJavan.SetActive(false);
            Logo.SetActive(true);
            sosn.SetActive(false);
            meckanic.SetActive(false);
        }

        // O shows meckanic only.
        if (Input.GetKeyDown(KeyCode.O))
        {
            Asghar.SetActive(false);
            Afghan.SetActive(false);
            Anita.SetActive(false);
            Heydar.SetActive(false);
            Hoshang.SetActive(false);
            PesarJavan.SetActive(false);
            Logo.SetActive(false);
            sosn.SetActive(false);
            meckanic.SetActive(true);
        }

        // A only fires the trigger; the transition it starts depends on HeycdarCqam's Animator
        // controller.
        if (Input.GetKeyDown(KeyCode.A))
        {
            HeycdarCqam.SetTrigger("S");
        }

        // Space stops p outright; no key here restarts it.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            p.Stop();
        }
    }
}
