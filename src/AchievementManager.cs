using UnityEngine;

/// <summary>
/// Persistent singleton that counts per-level events and sends achievement ids as "name+100"
/// through SendMessage to components on this same GameObject.
/// </summary>
public class AchievementManager : MonoBehaviour {
    public static AchievementManager Instance;
        // Death
    private struct DeathReport
    {
        public int numCharactersDead;
        public float firstCharDeathTime;
    }
    DeathReport deathReport;
    
    // Jump for joy
    private int numJumps;

    // Commitment
    private int numRetries;
    private int prevScene;

        // Hangtime for two
    private struct HangtimeReport
    {
        public bool isGrounded;
        public float timeLeftGround;
    }
    HangtimeReport boyHangReport;
    HangtimeReport girlHangReport;

	void Start () {
        // DontDestroyOnLoad only works on root objects, so the first instance detaches from its
        // parent before surviving scene loads. Later copies destroy themselves.
        if(Instance == null) {
            if(transform.parent != null)
                transform.parent = null;
            
            DontDestroyOnLoad(gameObject);
            Instance = this;
            // Start runs after the first scene has already loaded, so the scene-load setup is
            // called here by hand.
            OnLevelWasLoaded(Application.loadedLevel);
        }
        // If an instance already exists, destroy this game object
        else
            Destroy(gameObject);
	}

    // Called when a level is loaded
    void OnLevelWasLoaded(int level)
    {
        // A duplicate that still gets this callback before its deferred Destroy must not reset
        // counters or hook the menu button a second time.
        if(Instance == null || Instance == this)
        {   
            // If this is the main menu, hook up the achievements to the button
            if (level == 1) {
                // Scene index 1 is the main menu, and it needs an object named "AchievementButton"
                // with a tk2dUIItem.
                GameObject.Find("AchievementButton").GetComponent<tk2dUIItem>().OnClick += viewAchievements;
            }
            
            // Reset fields
            numJumps = 0;
            deathReport.numCharactersDead = 0;
            deathReport.firstCharDeathTime = 0.0f;

            // Manage commitment data
            if(level != prevScene)
                numRetries = 0;
            else
            {
                // Reloading the same scene index counts as a retry. The 11th consecutive reload
                // and every one after it sends commitment. Loading any other scene resets the
                // count.
                numRetries++;
                if(numRetries > 10)
                    SendMessage("PublishingAchievement", "commitment" + "+" + 100);
            }
            prevScene = level;

            // Characters start grounded so the first take-off report records a time.
            boyHangReport.isGrounded = true;
            girlHangReport.isGrounded = true;
        }
    }

    // View achievements
    void viewAchievements()
    {
        SendMessage("ShowAchievements");
    }

    // Handle achievements for player death
    public void OnPlayerDeath(GameObject character)
    {
        // i'll follow you anywhere achievement
        if(deathReport.numCharactersDead == 0)
        {
            // The first death stores unscaled real time. The count stays at 1 until the next scene
            // load, so any later death within 0.01 s of that first one qualifies.
            deathReport.numCharactersDead++;
            deathReport.firstCharDeathTime = Time.realtimeSinceStartup;
        }
        else
        {
            float timeDifference = Mathf.Abs(deathReport.firstCharDeathTime - Time.realtimeSinceStartup);
            if(timeDifference < 0.01f)
            {
                SendMessage("PublishingAchievement", "ill_follow_you_anywhere" + "+" + 100);
            }
        }

        // cold hearted achievement
        if(character.transform.parent != null)  // make sure its not null
        {
            // Only a character parented under an object named "IceBlock" counts.
            if(character.transform.parent.name == "IceBlock")
                SendMessage("PublishingAchievement", "cold_hearted" + "+" + 100);
        }
    }

    // Handle achievements for player jump
    public void OnPlayerJump()
    {
        // jump for joy
        numJumps++;
        // The counter resets on every scene load, so the 51st jump in one level and each jump
        // after it sends the achievement.
        if(numJumps > 50)
            SendMessage("PublishingAchievement", "jump_for_joy" + "+" + 100);
    }

    // Handle achievements for beating a hardcore mode chapter
    public void OnHardcoreChapterBeaten()
    {
        // Sent for every hardcore chapter beaten. The couple check reads the saved chapter flags
        // as they stand when this is called.
        SendMessage("PublishingAchievement", "unbreakable_love" + "+" + 100);
        if(PlayerPrefs.GetInt("Ch1HardcoreComplete", 0) == 1 && 
           PlayerPrefs.GetInt("Ch2HardcoreComplete", 0) == 1 &&
           PlayerPrefs.GetInt("Ch3HardcoreComplete", 0) == 1)
        SendMessage("PublishingAchievement", "old_married_couple" + "+" + 100);
    }

    // Handle achievements for beating a normal level
    public void OnNormalLevelBeaten(int score, int levelNum)
    {
        // get honeymoon achievement
        if(levelNum == 10)
            SendMessage("PublishingAchievement", "the_honeymoon_phase" + "+" + 100);

        // get hearless achievement
        if(score == 0)
             SendMessage("PublishingAchievement", "heartless" + "+" + 100);
        
        // get all your lovin
        if(score == 3 && PlayerPrefs.GetInt("Achievement9Complete", 0) == 0 && 
           checkUnlocked(1) && checkUnlocked(2) && checkUnlocked(3))
        {
            // The flag limits all_your_lovin to one send. It needs a three-heart finish plus all
            // 60 saved hearts in each of worlds 1 to 3.
            PlayerPrefs.SetInt("Achievement9Complete", 1);
            SendMessage("PublishingAchievement", "all_your_lovin" + "+" + 100);
        }
    }
    
    // Handle achievements for love gives you wings - record time when character left the ground
    public void ReportCharacterLeftGround(GameObject character)
    {
        // Any name without "Boy" is treated as the girl.
        if(character.name.Contains("Boy"))
        {
            // Only the first take-off while airborne is recorded, so repeated reports do not
            // restart the timer.
            if(boyHangReport.isGrounded)
            {
                boyHangReport.isGrounded = false;
                boyHangReport.timeLeftGround = Time.timeSinceLevelLoad;
            }
        }
        else
        {
            if(girlHangReport.isGrounded)
            {
                girlHangReport.isGrounded = false;
                girlHangReport.timeLeftGround = Time.timeSinceLevelLoad;
            }
        }
    }

    // Handle achievements for love gives you wings - report if character landed and compute time
    public void ReportCharacterLanded(GameObject character)
    {
        // This stays 0 when a landing is reported for an already grounded character, so no
        // achievement is sent.
        float timeDifference = 0.0f;

        if(character.name.Contains("Boy"))
        {
            if(!boyHangReport.isGrounded)
            {
                boyHangReport.isGrounded = true;
                timeDifference = Time.timeSinceLevelLoad - boyHangReport.timeLeftGround;
            }
        }
        else
        {
            if(!girlHangReport.isGrounded)
            {
                girlHangReport.isGrounded = true;
                timeDifference = Time.timeSinceLevelLoad - girlHangReport.timeLeftGround;
            }
        }

        // Calulate the time since the character left the ground 
        // to see if this qualifies for the "love gives you wings achievement"
        if(timeDifference > 3.5f)
        {
            // Requires more than 3.5 s airborne, measured in scaled level time.
            SendMessage("PublishingAchievement", "love_gives_youwings" + "+" + 100);
        }
    }

    private bool checkUnlocked(int worldNumber) {
        int count = 0;
        // Each world holds 20 consecutive levels. For example, world 2 gives an offset of
        // 1+(2-1)*20 = 21, covering levels 21 to 40.
        int offset = 1+(worldNumber-1)*20;
        for (int i=offset; i < offset+20; i++ ) {
            // A level with no saved score reads as three false hearts.
            count += getTrueCount(PlayerPrefsX.GetBoolArray("level"+i+"heartScore",false,3));
        }
        // 20 levels times 3 hearts is 60, so every heart in the world must be collected.
        if (count == 60) {
            return true;
        } else {
            return false;
        }
        
    }
    
    private int getTrueCount(bool[] score) 
    {
            int count = 0;
            for (int i = 0; i < score.Length; i++) {
                    if (score[i]) {
                            count++;
                    }
            }
            return count;
    }
}
