/*
 * Runs a four-step "3, 2, 1, go" text countdown once startCountdown sets alottele. Each step fades
 * its text toward kohde, and the next step starts only after the previous text's color equals
 * Color.clear. The script disables itself when all four texts are clear.
 */
using UnityEngine;
using UnityEngine.UI;
public class countdownStart : MonoBehaviour
{

    public Text kolmone;
    public Text kakone;
	public Text ykone;
    public Text mene;
    public Image countdownframe;

    public Color kohde;
    public Color lahto;
    /// <summary>
    /// With 0.09, a channel starting 1.0 away from kohde is 0.91 away after one frame and 0.8281
    /// after two.
    /// </summary>
    public float fadeSpeed=0.09f;

    public bool alottele = false;
    public bool kaksialkaa = false;
    public bool yksialkaa = false;
    public bool menealkaa = false;

    void Start()
    {

    }

    void Update()
    {
		
        if (alottele && kolmone.color != Color.clear)
        {
			
            // Each frame closes fadeSpeed (9% by default) of the remaining gap to kohde.
            kolmone.color = Color.Lerp(kolmone.color, kohde, fadeSpeed);
        }

        if (alottele && kolmone.color == Color.clear && kakone.color != Color.clear)
        {
            // On the stage's first frame the text snaps to lahto, and the fade begins on later
            // frames. The flag keeps that snap from repeating every frame.
            if (!kaksialkaa)
            {
                kakone.color = lahto;
                kaksialkaa = true;
            }
            else { kakone.color = Color.Lerp(kakone.color, kohde, fadeSpeed); }
        }
		
			if (alottele && kolmone.color == Color.clear && kakone.color == Color.clear && ykone.color != Color.clear)
			{
				if (!yksialkaa)
				{
					ykone.color = lahto;
					yksialkaa = true;
				}
				else { ykone.color = Color.Lerp(ykone.color, kohde, fadeSpeed); }
			}
		
        if (alottele && kolmone.color == Color.clear && kakone.color == Color.clear && ykone.color == Color.clear)
        {
            if (!menealkaa)
            {
                mene.color = lahto;
                menealkaa = true;
            }
            else { mene.color = Color.Lerp(mene.color, kohde, fadeSpeed); }
        }
        if (alottele && kolmone.color == Color.clear && kakone.color == Color.clear && ykone.color == Color.clear && mene.color == Color.clear)
        {
            // Disabling the component stops Update, which ends the countdown. All stage flags stay
            // set.
            this.enabled = false;
        }
    }
    public void startCountdown()
    {
        alottele = true;
    }

}
