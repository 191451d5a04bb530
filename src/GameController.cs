/*
 * Runs one play session of a driving game. Awake reads the mode from MenuController.modeSec,
 * falling back to "Traffic" when it is null, and spawns the player car at a random or named spawn
 * point. Start loads saved settings from ObscuredPrefs and starts either a countdown or a
 * repeating ad timer, and Update sends each frame to the mode's timer or scoring logic. Career and
 * Parking share reklamGosterText as their clock display and the yildiz images as a 0–3 star
 * rating, and both add earnings to the "ToplamPara" float. Free, Traffic and Drift earnings build
 * up in timePara or driftPara and are added to "ToplamPara" when the pause menu opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameController : MonoBehaviour
{
    //arabalar
    public Transform[] cars;
    public Transform[] driftCars;
    /// <summary>
    /// Car spawned in Drift mode; Update reads its Rigidbody every frame, so it is only assigned
    /// and used in Drift.
    /// </summary>
    private Transform driftcar;

    //araba üretme noktası
    public Transform[] arabaUretmeNoktasi;

    public GameObject tilt;
    public GameObject button;
    public GameObject steer;

    //menuler
    public GameObject pauseMenu;
    public GameObject gameOverMenu;

    public Image direksiyon;

    //oynanacak araba tipi
    private int oynamaSekli;

    //oynanacak mod
    private string modeSec;

    public Image buttonImage, tiltImage, steerImage, musicChechImage, effectChechImage;
    public Color selectColor, nonSelectColor,careerRedColor;
    private AudioSource gameSound;
    /// <summary>
    /// Saved toggles where 0 shows the matching check image and any other value hides it.
    /// </summary>
    private int ses, effect, abs, asr;

    public Text careerTimeKalan, careerKazanilanPara, reklamGosterText, driftScoreText;
    /// <summary>
    /// Career clock in seconds; Awake sets it to 33 for levels up to 12 and 26 for levels 13–24,
    /// and higher levels keep this default of 30.
    /// </summary>
    private float careerTime = 30;
    private bool careerParaEkle = true;
    /// <summary>
    /// Free and Traffic earnings, growing by deltaTime/1.5 per frame, which is about 40 after 60
    /// seconds; PauseMenu adds twice this value to "ToplamPara" and resets it.
    /// </summary>
    public float timePara;
    /// <summary>
    /// Drift score, which gains 1 on every frame the sideways speed exceeds 3.5, so the total
    /// depends on frame rate as well as time.
    /// </summary>
    public float driftPara;
    public float eklenenDriftPara;
    /// <summary>
    /// Part of driftPara already paid out, so each pause pays only the new difference. Example: a
    /// pause at 300 pays 2*300; a second pause at 450 gives eklenenDriftPara 150 and pays 300.
    /// </summary>
    private float odenenDriftPara;
    public float checkPara;
    public Image asrAcikKapali, absAcikKapali;

    private GameObject yolGosterici;

    //race
    private float raceTime,raceArabalarFark;

    #region Parking

    /// <summary>
    /// Static four-slot array cleared in Awake; Parking treats the car as parked only when the four
    /// entries add up to 4, for example all four set to 1.
    /// </summary>
    public static int[] hepsineGirdi = new int[4];
    private float parkKalanTimer = 20;
    /// <summary>
    /// Seconds the parked condition has held without a break; it returns to 0 as soon as the sum
    /// drops below 4.
    /// </summary>
    private float parkGirdiTimer;
    public GameObject parkFinishMenu;
    public Image[] yildiz;

    public Text parkKazanilanPara, parkKalanZaman;
    /// <summary>
    /// True while a Career or Parking round is still running; the finish code sets it false, which
    /// stops the clock and lets the reward be paid once.
    /// </summary>
    private bool oyunAcik;

    private int parkingAcilacakLevel;
    public GameObject[] parkingYesil;

    #endregion

    #region Career

    private Transform careerHedef;
    public GameObject careerMenu;
    public GameObject[] levelAc;
    /// <summary>
    /// Star counts indexed by level number; only the current level's slot is written, and it is
    /// then saved under a per-level key.
    /// </summary>
    private int[] parkingYildizSayisi = new int[25];
    private int[] careerYildizSayisi = new int[25];
    public Text ucIkiBirGo;
    public AudioClip geriSayim;
    public GameObject trafficAcilis, sirenMenu;

    #endregion

    /// <summary>
    /// Parking reward kept in a field so CarpiMoney can pay the same amount a second time.
    /// </summary>
    private float eklenecekPara;


    #region Method's

    private void Awake()
    {
        modeSec = MenuController.modeSec;
        // Car number 2 shows sirenMenu; every other car hides it.
        if (MenuController.carNumber == 2)
        {
            sirenMenu.SetActive(true);
        }
        else
        {
            sirenMenu.SetActive(false);
        }

        if (modeSec == null)
        {
            modeSec = "Traffic";
        }

        // Traffic ise traffic araçları açık free ise kapalı
        if (modeSec == "Free")
        {
            // Random.Range with ints excludes the maximum, so Free picks spawn points 0–7 and the
            // other modes 0–4; arabaUretmeNoktasi must have at least 8 entries for Free.
            var rnd = Random.Range(0, 8);
            Instantiate(cars[MenuController.carNumber], arabaUretmeNoktasi[rnd].position,
                arabaUretmeNoktasi[rnd].rotation);
            trafficAcilis.SetActive(false);
        }
        else if (modeSec == "Traffic")
        {
            var rnd = Random.Range(0, 5);
            Instantiate(cars[MenuController.carNumber], arabaUretmeNoktasi[rnd].position,
                arabaUretmeNoktasi[rnd].rotation);
            trafficAcilis.SetActive(true);
        }
        else if (modeSec == "Drift")
        {
            var rnd = Random.Range(0, 5);
            // The instance is kept because Update measures its sideways speed.
            driftcar = Instantiate(driftCars[MenuController.carNumber], arabaUretmeNoktasi[rnd].position,
                arabaUretmeNoktasi[rnd].rotation);
            trafficAcilis.SetActive(true);
        }
        else if (modeSec == "Career")
        {
            //Careerdeki seçilen level açılır.
            levelAc[MenuController.careerLevel].SetActive(true);
            //Bitiş noktası
            careerHedef = GameObject.Find("CareerFinishNokta").transform;

            reklamGosterText.enabled = true;
            reklamGosterText.text = string.Empty;

            Instantiate(cars[MenuController.carNumber], GameObject.Find("CareerBaslangic").transform.position,
                GameObject.Find("CareerBaslangic").transform.rotation);
            trafficAcilis.SetActive(true);

            // Example: level 12 gets 33 s, level 13 gets 26 s, and level 25 or above keeps 30.
            if (MenuController.careerLevel <= 12)
            {
                careerTime = 33;
            }
            else if (MenuController.careerLevel <= 24 && MenuController.careerLevel > 12)
            {
                careerTime = 26;
            }
            
        }
        else if (modeSec == "Parking")
        {
            //parking lvl açılır.
            levelAc[MenuController.parkingLevel].SetActive(true);
            //Parking Timer Başlatılıyor
            parkKalanTimer = 20;

            // Static fields outlive a scene reload, so flags from a previous round must be cleared
            // here.
            hepsineGirdi[0] = 0;
            hepsineGirdi[1] = 0;
            hepsineGirdi[2] = 0;
            hepsineGirdi[3] = 0;

            Instantiate(cars[MenuController.carNumber], GameObject.Find("UretmeNoktasi").transform.position,
                GameObject.Find("UretmeNoktasi").transform.rotation);
        }

        yolGosterici = GameObject.Find("YolGosterici");

        // 0 shows button controls, 1 tilt and 2 the steering wheel.
        oynamaSekli = ObscuredPrefs.GetInt("OynamaSekli");
        OynamaSekli();
    }

    private void Start()
    {
        // Time scale is reset because PauseMenu sets it to 0 and the value persists across scene
        // loads.
        Time.timeScale = 1;
        oyunAcik = true;

        // The car is held until GeriSayim (Career, Parking) or the mode block below (Free, Drift,
        // Traffic) sets oyunBaslar to true.
        GameObject.FindGameObjectWithTag("Player").GetComponent<CarControl>().oyunBaslar = false;
        pauseMenu.SetActive(false);
        ucIkiBirGo.gameObject.SetActive(false);


        ses = ObscuredPrefs.GetInt("Ses");
        effect = ObscuredPrefs.GetInt("Effect");
        abs = ObscuredPrefs.GetInt("Abs");
        asr = ObscuredPrefs.GetInt("Asr");

        // The Sound object is optional; without it gameSound stays null and SesAyari is not called
        // here.
        if (GameObject.Find("Sound") != null)
        {
            gameSound = GameObject.Find("Sound").GetComponent<AudioSource>();
            SesAyari();
        }

        EffectAyari();
        AbsAyariDegis();
        AsrAyariDegis();

        if (modeSec == "Free" || modeSec == "Drift" || modeSec == "Traffic")
        {
            reklamGosterText.gameObject.SetActive(true);
            GameObject.FindGameObjectWithTag("Player").GetComponent<CarControl>().oyunBaslar = true;
            reklamGosterText.text = string.Empty;

            // A stored ReklamKapat value of exactly 19003 skips the ad timer; any other value
            // starts it.
            if (ObscuredPrefs.GetInt("ReklamKapat") != 19003)
            {
                StartCoroutine("ReklamAc");
            }

            if (modeSec == "Free")
            {
                GameObject.Find("TrafficCarsContainer").SetActive(false);
            }

            // Only Drift shows the score text and keeps yolGosterici active; Free and Traffic hide
            // the guide.
            if (modeSec == "Drift")
            {
                driftScoreText.enabled = true;
            }
            else
            {
                yolGosterici.SetActive(false);
            }
        }
        else if (modeSec == "Parking")
        {
            reklamGosterText.gameObject.SetActive(true);
            yolGosterici.SetActive(false);

            StartCoroutine("GeriSayim");
        }
        else if (modeSec == "Career")
        {
            yolGosterici.SetActive(true);

            reklamGosterText.gameObject.SetActive(true);

            StartCoroutine("GeriSayim");
        }
    }


    private void Update()
    {
        // Career and Parking logic waits until the countdown sets oyunBaslar, while Free, Traffic
        // and Drift run from the first frame.
        if (modeSec == "Career" && GameObject.FindGameObjectWithTag("Player").GetComponent<CarControl>().oyunBaslar ==
            true)
        {
            CareerCalis();
        }
        else if (modeSec == "Free" || modeSec == "Traffic")
        {
            timePara = timePara + (Time.deltaTime / 1.5f);
        }
        else if (modeSec == "Drift")
        {
            // The dot product with the car's right axis gives its sideways speed, and the absolute
            // value counts drifts in either direction.
            var driftAcisi =
                Mathf.Abs(Vector3.Dot(driftcar.gameObject.GetComponent<Rigidbody>().velocity, driftcar.right));

            if (driftAcisi > 3.5f)
            {
                driftPara = driftPara + 1;
            }
            driftScoreText.text = String.Empty + (int)driftPara;
        }
        else if (modeSec == "Parking" && GameObject.FindGameObjectWithTag("Player").GetComponent<CarControl>().oyunBaslar == true)
        {
            Parking();
        }
    }

    private IEnumerator GeriSayim()
    {
        ucIkiBirGo.gameObject.SetActive(true);
        ucIkiBirGo.text = String.Empty;
        // The text shows 3, 2, 1 and GO at about 0.1, 1.0, 1.7 and 2.4 s, then hides at 3.15 s;
        // WaitForSeconds uses scaled time, so a pause delays these steps.
        yield return new WaitForSeconds(0.1f);
        ucIkiBirGo.text = "3";
        GetComponent<AudioSource>().PlayOneShot(geriSayim);

        yield return new WaitForSeconds(0.9f);
        ucIkiBirGo.text = "2";

        yield return new WaitForSeconds(0.7f);
        ucIkiBirGo.text = "1";

        yield return new WaitForSeconds(0.7f);
        ucIkiBirGo.color = Color.green;
        ucIkiBirGo.text = "GO!";
        GameObject.FindGameObjectWithTag("Player").GetComponent<CarControl>().oyunBaslar = true;

        yield return new WaitForSeconds(0.75f);
        ucIkiBirGo.gameObject.SetActive(false);
    }

    private IEnumerator ReklamAc()
    {
        reklamGosterText.text = string.Empty;

        // Load is called 90 s before the matching show call in the same cycle.
        GoogleMobileAd.LoadInterstitialAd();

        yield return new WaitForSeconds(90);

        reklamGosterText.text = "AD IN 3..";
        yield return new WaitForSeconds(1);
        reklamGosterText.text = "AD IN 2..";
        yield return new WaitForSeconds(1);
        reklamGosterText.text = "AD IN 1..";
        yield return new WaitForSeconds(1);
        reklamGosterText.text = string.Empty;

        GoogleMobileAd.ShowInterstitialAd();

        yield return new WaitForSeconds(3);

        // Starting a new copy of itself repeats the cycle for the whole scene, about 96 s of
        // scaled time per ad: a 90 s wait, a 3 s countdown and 3 s after the ad is shown.
        StartCoroutine("ReklamAc");
    }

    private void SesAyari()
    {
        // Any value other than 0 mutes through AudioListener.volume, which silences all audio in
        // the scene.
        if (ses == 0)
        {
            musicChechImage.enabled = true;
            AudioListener.volume = 0.4f;
        }
        else
        {
            musicChechImage.enabled = false;
            AudioListener.volume = 0;
        }
    }

    /// <summary>
    /// The clock only ticks while oyunAcik is true, so after CareerBitis the remaining time stays
    /// frozen for the reward; the clock can end slightly below zero, and the int cast then shows 0.
    /// </summary>
    private void CareerCalis()
    {
        if (oyunAcik)
        {
            yolGosterici.transform.LookAt(careerHedef);
            if (careerTime >= 0)
            {
                careerTime -= Time.deltaTime;
            }

            if (careerTime <= 5)
            {
                reklamGosterText.color = Color.red;
            }

            reklamGosterText.text = String.Empty + (int)careerTime;
        }

        // Once the clock reaches zero, this check runs even when oyunAcik is false and enables the
        // game-over menu again on every frame.
        if (careerTime <= 0)
        {
            gameOverMenu.SetActive(true);
            reklamGosterText.enabled = false;
        }
    }

    /// <summary>
    /// Freezes the clock, unlocks the next level, pays careerTime*500 (7.8 s left pays 3900) and
    /// saves stars: 5 s or more gives three, 3–5 two, 1.5–3 one, and above 0 zero. At 0 or below,
    /// no branch matches and the slot keeps its old value.
    /// </summary>
    public void CareerBitis()
    {
        oyunAcik = false;

        reklamGosterText.enabled = false;

        // Mathf.Max keeps the highest unlock, so replaying an earlier level never lowers it; with
        // 8 stored, finishing level 3 writes max(8, 4) = 8.
        ObscuredPrefs.SetInt("CareerAc",
            Mathf.Max(ObscuredPrefs.GetInt("CareerAc"), MenuController.careerLevel + 1));
        careerMenu.SetActive(true);

        careerTimeKalan.text = String.Empty + (int)(careerTime);
        careerKazanilanPara.text = String.Empty + (int)(careerTime * 500);

        ObscuredPrefs.SetFloat("ToplamPara", ObscuredPrefs.GetFloat("ToplamPara") + (careerTime * 500));

        if (careerTime >= 5)
        {
            yildiz[0].enabled = true;
            yildiz[1].enabled = true;
            yildiz[2].enabled = true;
            careerYildizSayisi[MenuController.careerLevel] = 3;
        }
        else if (careerTime >= 3 && careerTime < 5)
        {
            yildiz[0].enabled = true;
            yildiz[1].enabled = true;
            yildiz[2].enabled = false;
            careerYildizSayisi[MenuController.careerLevel] = 2;
        }
        else if (careerTime >= 1.5f && careerTime < 3)
        {
            yildiz[0].enabled = true;
            yildiz[1].enabled = false;
            yildiz[2].enabled = false;
            careerYildizSayisi[MenuController.careerLevel] = 1;
        }
        else if (careerTime > 0 && careerTime < 1.5f)
        {
            yildiz[0].enabled = false;
            yildiz[1].enabled = false;
            yildiz[2].enabled = false;
            careerYildizSayisi[MenuController.careerLevel] = 0;
        }

        ObscuredPrefs.SetInt("CareerYildiz" + MenuController.careerLevel.ToString(),
            careerYildizSayisi[MenuController.careerLevel]);
    }

    /// <summary>
    /// Increments the static level and reloads the current scene, so Awake activates the next
    /// levelAc entry.
    /// </summary>
    public void CareerNext()
    {
        MenuController.careerLevel += 1;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void GameOver()
    {
        gameOverMenu.SetActive(true);
    }

    /// <summary>
    /// Counts down from 20 and finishes the round when the parked condition holds for over 2 s;
    /// parkingYesil 0, 1 and 2 light after more than 0, 1 and 2 s, and all reset if the car leaves.
    /// </summary>
    private void Parking()
    {
        if (oyunAcik)
        {
            if (parkKalanTimer >= 0)
            {
                parkKalanTimer -= Time.deltaTime;
            }

            reklamGosterText.text = String.Empty + (int)parkKalanTimer;

            if (parkKalanTimer <= 5)
            {
                reklamGosterText.color = Color.red;
            }
        }
        else
        {
            reklamGosterText.text = String.Empty;
        }

        // The sum is 4 when the four entries are each 1.
        int hep = hepsineGirdi[0] + hepsineGirdi[1] + hepsineGirdi[2] + hepsineGirdi[3];

        if (parkKalanTimer > 0)
        {
            if (hep == 4)
            {
                parkGirdiTimer += Time.deltaTime;

                if (parkGirdiTimer > 0)
                {
                    parkingYesil[0].SetActive(true);

                    if (parkGirdiTimer > 1)
                    {
                        parkingYesil[1].SetActive(true);

                        if (parkGirdiTimer > 2)
                        {
                            parkingYesil[2].SetActive(true);
                        }
                    }
                }

                // The oyunAcik check pays the reward only once; after it turns false the clock
                // stops above zero, so this round never reaches GameOver.
                if (parkGirdiTimer > 2 && oyunAcik)
                {
                    parkFinishMenu.SetActive(true);

                    // Example: 12.4 s left pays 6200 and shows 12, earning three stars.
                    eklenecekPara = parkKalanTimer * 500;

                    parkKalanZaman.text = String.Empty + (int)parkKalanTimer;
                    parkKazanilanPara.text = String.Empty + (int)eklenecekPara;

                    ObscuredPrefs.SetFloat("ToplamPara", ObscuredPrefs.GetFloat("ToplamPara") + eklenecekPara);

                    ObscuredPrefs.SetInt("ParkingAc",
                        Mathf.Max(ObscuredPrefs.GetInt("ParkingAc"), MenuController.parkingLevel + 1));

                    if (parkKalanTimer >= 5)
                    {
                        yildiz[0].enabled = true;
                        yildiz[1].enabled = true;
                        yildiz[2].enabled = true;

                        parkingYildizSayisi[MenuController.parkingLevel] = 3;
                    }
                    else if (parkKalanTimer < 5 && parkKalanTimer >= 3)
                    {
                        yildiz[0].enabled = true;
                        yildiz[1].enabled = true;
                        yildiz[2].enabled = false;

                        parkingYildizSayisi[MenuController.parkingLevel] = 2;
                    }
                    else if (parkKalanTimer < 3 && parkKalanTimer >= 1.5f)
                    {
                        yildiz[0].enabled = true;
                        yildiz[1].enabled = false;
                        yildiz[2].enabled = false;

                        parkingYildizSayisi[MenuController.parkingLevel] = 1;
                    }
                    else if (parkKalanTimer < 1.5 && parkKalanTimer > 0)
                    {
                        yildiz[0].enabled = false;
                        yildiz[1].enabled = false;
                        yildiz[2].enabled = false;

                        parkingYildizSayisi[MenuController.parkingLevel] = 0;
                    }

                    ObscuredPrefs.SetInt("ParkingYildiz" + MenuController.parkingLevel.ToString(),
                        parkingYildizSayisi[MenuController.parkingLevel]);

                    oyunAcik = false;
                }
            }
            else
            {
                parkGirdiTimer = 0;
                parkingYesil[2].SetActive(false);
                parkingYesil[1].SetActive(false);
                parkingYesil[0].SetActive(false);
            }
        }
        else
        {
            // When the clock is at or below zero, GameOver is called again on every frame.
            GameOver();
        }
    }

    private void EffectAyari()
    {
        if (effect == 0)
        {
            effectChechImage.enabled = true;
        }
        else
        {
            effectChechImage.enabled = false;
        }
    }

    /// <summary>
    /// Pays only if Advertisement.IsReady, and pays as soon as Show is called. Parking adds
    /// eklenecekPara again, which doubles the total to match the shown text. Career shows
    /// careerTime*1000 and adds another careerTime*500. Free and Traffic add 2*timePara, and Drift
    /// adds 2*eklenenDriftPara.
    /// </summary>
    public void CarpiMoney()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();

            if (modeSec == "Parking")
            {
                parkKazanilanPara.text = String.Empty + (int)(eklenecekPara * 2);
                ObscuredPrefs.SetFloat("ToplamPara", ObscuredPrefs.GetFloat("ToplamPara") + eklenecekPara);
                carpiMoneyButton.SetActive(false);
            }
            else if (modeSec == "Career")
            {
                careerKazanilanPara.text = String.Empty + (int)(careerTime * 1000);
                ObscuredPrefs.SetFloat("ToplamPara", ObscuredPrefs.GetFloat("ToplamPara") + (careerTime * 500));
                carpiMoneyButton.SetActive(false);
            }
            else if (modeSec == "Free" || modeSec == "Traffic")
            {
                ObscuredPrefs.SetFloat("ToplamPara", ObscuredPrefs.GetFloat("ToplamPara") + (2 * timePara));
                freeMoneyButton.SetActive(false);
            }
            else if (modeSec == "Drift")
            {
                ObscuredPrefs.SetFloat("ToplamPara", ObscuredPrefs.GetFloat("ToplamPara") + (2 * eklenenDriftPara));
                freeMoneyButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the maximum, so the gift is 1001–1999.
    /// </summary>
    public void HediyePara()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();

            ObscuredPrefs.SetFloat("ToplamPara",
                ObscuredPrefs.GetFloat("ToplamPara") + (Random.Range(1001, 2000)));
        }
    }

    private void AbsAyariDegis()
    {
        if (abs == 0)
        {
            absAcikKapali.enabled = true;
        }
        else
        {
            absAcikKapali.enabled = false;
        }
    }

    private void AsrAyariDegis()
    {
        if (asr == 0)
        {
            asrAcikKapali.enabled = true;
        }
        else
        {
            asrAcikKapali.enabled = false;
        }
    }

    /// <summary>
    /// CarpiMoney hides these after paying, so the doubling can be used once per results screen.
    /// </summary>
    public GameObject carpiMoneyButton, freeMoneyButton;

    /// <summary>
    /// Like CareerNext, it relies on the static level surviving the scene reload.
    /// </summary>
    public void ParkingNext()
    {
        MenuController.parkingLevel += 1;

        Application.LoadLevel(Application.loadedLevel);
    }

    public void KameraDegis()
    {
    }

    #endregion

    #region Button's

    //araba oynanabilirlik seçimi

    private void OynamaSekli()
    {
        // Values outside 0–2 leave every control in its scene state.
        if (oynamaSekli == 0)
        {
            button.SetActive(true);
            tilt.SetActive(false);
            steer.SetActive(false);
            direksiyon.enabled = false;
            buttonImage.color = selectColor;
            tiltImage.color = nonSelectColor;
            steerImage.color = nonSelectColor;
            oynamaSekli = 0;
        }
        else if (oynamaSekli == 1)
        {
            button.SetActive(false);
            tilt.SetActive(true);
            steer.SetActive(false);
            
            direksiyon.enabled = false;
            buttonImage.color = nonSelectColor;
            tiltImage.color = selectColor;
            steerImage.color = nonSelectColor;
            oynamaSekli = 1;
        }
        else if (oynamaSekli == 2)
        {
            steer.SetActive(true);
            direksiyon.enabled = true;
            button.SetActive(false);
            tilt.SetActive(false);
            buttonImage.color = nonSelectColor;
            tiltImage.color = nonSelectColor;
            steerImage.color = selectColor;
            oynamaSekli = 2;
        }
    }

    //pause butonları

    public void PauseMenu()
    {
        // Audio is muted while paused; ResumeMenu restores it through SesAyari.
        AudioListener.volume = 0;
        // timePara is paid doubled and then zeroed, so a later pause pays only the time since.
        if (modeSec == "Free" || modeSec == "Col" || modeSec == "Traffic")
        {
            ObscuredPrefs.SetFloat("ToplamPara", ObscuredPrefs.GetFloat("ToplamPara") + (2 * timePara));
            timePara = 0;
        }
        else if (modeSec == "Drift")
        {
            eklenenDriftPara = driftPara - odenenDriftPara;
            odenenDriftPara = driftPara;
            ObscuredPrefs.SetFloat("ToplamPara", ObscuredPrefs.GetFloat("ToplamPara") + (2 * eklenenDriftPara));
        }

        pauseMenu.SetActive(true);
        // Time scale 0 makes deltaTime 0, which freezes the mode timers and the WaitForSeconds
        // coroutines.
        Time.timeScale = 0;
    }

    public void MainMenu()
    {
        // Time scale is restored before loading because it persists into the next scene.
        Time.timeScale = 1;
        Application.LoadLevel(0);
        SesAyari();
    }

    public void RestartMenu()
    {
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
        SesAyari();
    }

    public void ResumeMenu()
    {
        Time.timeScale = 1;
        pauseMenu.SetActive(false);
        SesAyari();
    }

    public void SesAc()
    {
        // Flips between 0 and 1; any other stored value is left as it is but is still saved.
        if (ses == 0)
        {
            ses = 1;
        }
        else if (ses == 1)
        {
            ses = 0;
        }

        SesAyari();
        ObscuredPrefs.SetInt("Ses", ses);
    }

    public void EffectAc()
    {
        if (effect == 0)
        {
            effect = 1;
        }
        else if (effect == 1)
        {
            effect = 0;
        }
        EffectAyari();
        ObscuredPrefs.SetInt("Effect", effect);
    }

    public void AbsAc()
    {
        if (abs == 0)
        {
            abs = 1;
        }
        else if (abs == 1)
        {
            abs = 0;
        }

        AbsAyariDegis();
        ObscuredPrefs.SetInt("Abs", abs);
    }

    public void AsrAc()
    {
        if (asr == 0)
        {
            asr = 1;
        }
        else if (asr == 1)
        {
            asr = 0;
        }

        AsrAyariDegis();
        ObscuredPrefs.SetInt("Asr", asr);
    }

    #endregion

    /// <summary>
    /// Saves the choice so the next Awake applies it, then applies it at once.
    /// </summary>
    public void OynamaSekliSec(int oynamaNumara)
    {
        oynamaSekli = oynamaNumara;
        ObscuredPrefs.SetInt("OynamaSekli", oynamaSekli);
        OynamaSekli();
    }
}
