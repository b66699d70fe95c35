/*
 * Runs the end-of-level screen from the last level result in Constant. Awake picks the result,
 * loads a background map and shows the win or lose container; the first Update then plays the
 * outcome. A win places stars earned on earlier attempts and pays coins only for newly gained
 * stars. It then saves progress and animates each new star dropping in, followed by its coin
 * count-up. _PlaceAlreadyEarnedStars sets pastStars, which the money and animation code read
 * later, so it must run first in _Win.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour {
    public GameObject winContainer, loseContainer;

    private LevelResults result;
    private Text coinsEarnedText;
    private bool started = false;
    private float moneyEarned;
    private bool coinsAnimationComplete = false;
    private LevelResults results;
    private int pastStars;
    private Level level;

    public void Awake() {
        result = Constant.lastLevelResult;

        // In test mode with no stored result, this resets levelStars[1][8] to -1 and builds a
        // result locally.
        if (result == null && Constant.TEST_MODE) {
            Constant.GetProgress().levelStars[1][8] = -1;
            result = new LevelResults(1, 8, true, 10, 2000);
            Constant.level = 1;
        }

        level = Constant.GetLevel(result.worldNumber, result.levelNumber);

        if (result.won == true) {
            Constant.GetMap().LoadMap(0, 3);
        } else {
            Constant.GetMap().LoadMap(0, 2);
            RenderSettings.ambientLight = Color.gray;
        }

        winContainer.SetActive(result.won);
        loseContainer.SetActive(!result.won);
    }

    /// <summary>
    /// The outcome runs on the first Update; the started flag keeps it to a single run.
    /// </summary>
    public void Update() {
        if (!started) {
            started = true;

            if (result.won) {
                _Win();
            } else {
                _Lose();
            }
        }
    }

    private void _PlaceAlreadyEarnedStars() {
        pastStars = Constant.GetProgress().GetLevelsStarsEarned(Constant.GetLevel(result.worldNumber, result.levelNumber));

        // A recorded -1 counts as zero past stars, so no stars are placed and every earned star
        // pays.
        if (pastStars == -1) {
            pastStars = 0;
        }

        for (int i = 0; i < pastStars; i++) {
            GameObject star = (GameObject)Instantiate(Constant.GetObject("Prefabs/UI/Star"));
            // Each star goes under a target named Star_1, Star_2 and so on beneath StarPositions,
            // one per index.
            GameObject target = GameObject.Find("StarPositions").transform.Find("Star_" + (i+1)).gameObject;
            star.transform.SetParent(target.transform, false);
            star.transform.position = target.transform.position;
        }
    }

    private void _Win() {
        _PlaceAlreadyEarnedStars();
        coinsEarnedText = GameObject.Find("CoinsEarnedText").GetComponent<Text>();
        Constant.PlaySound(Constant.SOUND_VICTORIOUS);
        moneyEarned = _GetMoneyEarned();
        // Money and the star count are stored and saved here, before any animation runs; the
        // animation only displays them.
        Constant.AddMoney(moneyEarned);
        Constant.GetProgress().AddLevel(result.worldNumber, result.levelNumber, _GetStarsEarned());
        SaveLoad.Save();

        // Hides the next-level button when the next level number exceeds the current world's level
        // count and world + 1 is locked. For example, level 8 of an 8-level world with the next
        // world locked.
        if (result.levelNumber + 1 > Constant.GetWorld(Constant.world).GetLevels().Count && !Constant.GetProgress().IsWorldUnlocked(Constant.world + 1)) {
            GameObject.Find("NextLvlBtn").SetActive(false);
        }

        StartCoroutine(AnimateWin(_GetStarsEarned(), moneyEarned));
    }

    private void _Lose() {
        Constant.PlaySound(Constant.SOUND_LOSE_GAME);
    }

    private float _GetMoneyEarned() {
        int starsEarned = _GetStarsEarned();

        // Only stars beyond the previous best pay. For example, 3 stars now after 1 before pays 2
        // × coins per star, and fewer than before pays nothing.
        if (pastStars > 0) {
            starsEarned = Mathf.Max(0, starsEarned - pastStars);
        }

        return starsEarned * Constant.GetCoinsPerStar(level);
    }

    private GameObject _GetStarGameObject() {
        int stars = _GetStarsEarned();

        if (stars == 3) {
            return GameObject.Find("3Star");
        } else if (stars == 2) {
            return GameObject.Find("2Star");
        }

        return GameObject.Find("1Star");
    }

    private int _GetStarsEarned() {
        // Lives above 9 give 3 stars and above 5 give 2; anything else gives 1. For example, 7
        // lives gives 2.
        if (result.lives > 9) {
            return 3;
        } else if (result.lives > 5) {
            return 2;
        }

        return 1;
    }

    private IEnumerator AnimateCoins(float currentCoins, float coins) {
        coinsAnimationComplete = false;
        float addRate = 20;
        float lastCoinSound = 0.0f;
        float coinSoundLength = Constant.GetAudioClip(Constant.sounds[Constant.SOUND_COIN_1]).length;

        // Counts up in steps of 20, clamped to the target, every 0.03 s of real time; for example,
        // 0 to 50 shows 20, 40, 50. The coin sound replays only once its clip length has elapsed,
        // as measured by Constant.GetTime().Passed().
        while (currentCoins < coins) {
            currentCoins = currentCoins + addRate;

            if (currentCoins > coins) {
                currentCoins = coins;
            }

            lastCoinSound -= Constant.GetTime().Passed();

            if (lastCoinSound < 0) {
                Constant.PlaySound(Constant.SOUND_COIN_1);
                lastCoinSound = coinSoundLength;
            }

            coinsEarnedText.text = Convert.ToString(currentCoins);
            yield return new WaitForSecondsRealtime(0.03f);
        }

        coinsAnimationComplete = true;
    }

    private IEnumerator AnimateWin(int starsEarned, float coins) {
        float speed = 7500f;
        float coinsAnimated = 0;
        float coinsPerStar = Constant.GetCoinsPerStar(level);

        // Only stars beyond pastStars are animated, starting at the next free slot. Each star
        // drops from the top of the screen to its slot, and its coins finish counting before the
        // next star starts.
        for (int i = pastStars; i < starsEarned; i++) {
            Constant.PlaySound(Constant.SOUND_STAR);
            GameObject star = (GameObject)Instantiate(Constant.GetObject("Prefabs/UI/Star"));
            GameObject target = GameObject.Find("StarPositions").transform.Find("Star_" + (i+1)).gameObject;
            star.transform.SetParent(target.transform, false);
            star.transform.position = new Vector3(0, Screen.height, 0);
            Vector3 targetPosition = target.transform.position;

            // Loops until MoveTowards lands exactly on the target, which happens once a step
            // covers the remaining distance.
            while(star.transform.position != targetPosition)
            {
                float step = speed * Constant.GetTime().Passed();
                star.transform.position = Vector3.MoveTowards(star.transform.position, targetPosition, step);
                yield return new WaitForSecondsRealtime(0.03f);
            }

            Constant.PlaySound(Constant.SOUND_THUD_1);
            coinsAnimationComplete = false;
            // coinsAnimated carries the running total, so each star's count continues from the
            // previous one. The loop below polls the flag that AnimateCoins sets when it ends.
            StartCoroutine(AnimateCoins(coinsAnimated, (coinsAnimated + coinsPerStar)));

            while (!coinsAnimationComplete) {
                yield return 0;
            }

            coinsAnimated = coinsAnimated + coinsPerStar;

            yield return new WaitForSecondsRealtime(0.3f);
        }

        Constant.PlaySound(Constant.SOUND_YAY);
    }

    public void __NextLevel() {
        World world = Constant.GetWorld(Constant.world);

        Constant.level = result.levelNumber + 1;

        // Past the world's last level, this moves to level 1 of the next world.
        if (Constant.level > world.GetLevels().Count) {
            Constant.level = 1;
            Constant.world = Constant.world + 1;
        }

        __LoadScene("RunLevel");
    }

    /// <summary>
    /// Stops both end-screen sounds before the canvas controller changes the scene.
    /// </summary>
    public void __LoadScene(string sceneName) {
        Constant.StopSound(Constant.SOUND_LOSE_GAME);
        Constant.StopSound(Constant.SOUND_VICTORIOUS);

        Constant.GetCanvasController().LoadScene(sceneName);
    }
}
