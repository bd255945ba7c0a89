/*
 * Builds and shows a persistent wanted poster. The first time, it draws random indices for name,
 * crime, bounty and clothing colours and stores them in PlayerPrefs. Later loads rebuild the same
 * poster from those keys until the "wanted" flag is cleared. Awake publishes the instance as
 * Wanted.manager and Start draws the poster. WantedKilled clears the flag so the next Start
 * generates a new poster, and one second later ScrapeAndReward shows the torn overlay and pays the
 * bounty.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.UI;

public class Wanted : MonoBehaviour {
    /// <summary>
    /// Set in Awake to the most recently awakened instance; other code reaches the poster through
    /// it.
    /// </summary>
    public static Wanted manager;

    [Header("Elementos do Cartaz")]
    public Text wantedName;
    public Text wantedDescription;
    public Text wantedBounty;
    public Image hat;
    public Image body;
    public Image scrape;

    [Header("Informações")]
    public int bountyNumber;
    public int hatNumber;
    public int bodyNumber;
    public int hasHat;
    int firstNameNumber;
    int lastNameNumber;
    int randomCrime;


    /// <summary>
    /// Entries 0–4 are complete names: SetPoster gives them no surname and pairs each with the
    /// crime at the same index. Entries from 5 on get a random surname and a random crime.
    /// </summary>
    string[] firstNames = { "Walt Brennan", "Hank Dorsey", "Otis Fairbanks", "Cyrus Whitlock", "Amos Pruitt", "John", "Johnny", "Bruce", "Mike", "Steve",
    "Jack", "Sid", "Rob", "Marshall", "Rod", "Fred", "Bob", "Tom", "Ned", "James", "Brad", "Larry", "Willy", "Donald", "George" };

    /// <summary>
    /// Index 0 is the empty surname, used only for the full names 0–4; random picks start at 1.
    /// </summary>
    string[] lastNames = { "", "Smith", "Thompson", "Jones", "Brown", "Davis", "Miller", "Wilson", "Moore", "Taylor", "Jackson", "White", "Harris", "Garcia",
        "Clark", "Walker", "Lee", "Young", "King" };

    /// <summary>
    /// Indices 0–4 belong to the matching full names, and random picks draw from 5 upward. Each
    /// entry is passed through LanguageDictionary.GetTranslation when shown.
    /// </summary>
    string[] crimes = { "Fed a wild animal with human food", "This womanizer is stealing our wives","Bodybuilding is making him a dangerous man",
        "This man encourages people to run to the woods", "Threw a whiskey cup at the piano player!","We can't trust a man with this last name",
        "Gang leader and bank robber", "Robbed a bank and a barber shop","Killed 5813498763572 innocent men",
        "Stole 5 horses and 3 cigarette packs", "Cheated on Cards", "Serial Chicken Killer","Dresses offensive clothes", "Dug gold nuggets with bullets",
        "Dropped his sister's birthday cake","Always get late to the church","Spat on the street", "Wakes up too early and annoys his neighbors",
        "This man is too good for this world", "Posts too much crap on the newsfeed","Was randomly chosen to be killed",
        "Smells like horse shit",
        "Didn't pay the rent last month","He knows too much and is too talkative","Says people will get rewarded for shooting cactuses","Purposely stepped on a kitten",
        "Gives whiskey to horses","Teaches bad words to native americans","We suspect he's an alien","Wants to waste money building a wall on our border",
        "No time for questions, just kill this man, fast!"   };

    /// <summary>
    /// Bounty amounts in dollars, indexed by bountyNumber (0–2); the chosen amount is both
    /// displayed and paid in ScrapeAndReward.
    /// </summary>
    int[] bounties = { 25, 40, 60 };

	[Header("Materiais e Cores de Roupa")]
    public Color hatBlack = new Color32(80, 80, 80, 255);
    public Color hatRed = new Color32(175, 95, 120, 255);
    public Color hatBrown = new Color32(180, 100, 45, 255);
    public Color hatKhaki = new Color32(200, 170, 120, 255);
    public Color hatGray = new Color32(185, 185, 185, 255);
    public Color hatDarkBrown = new Color32(120, 70, 70, 255);
    public Color bodyBeige = new Color32(250, 190, 110, 255);
    public Color bodyBlue = new Color32(160, 180, 220, 255);
    public Color bodyKhaki = new Color32(255, 225, 150, 255);
    public Color bodyRed = new Color32(255, 130, 130, 255);
    public Color bodyBrown = new Color32(150, 100, 80, 255);
    public Color bodyWhite = Color.white;

    void Awake ()
    {
        manager = this;
    }

	// Use this for initialization
	void Start () 
    {
        SetPoster();
    }

    void SetPoster()
    {
        // Array order defines the meaning of the saved hatNumber and bodyNumber indices, so
        // reordering these changes the colours of stored posters.
        Color[] hatColors = { hatBlack,hatRed,hatBrown,hatKhaki,hatGray,hatDarkBrown};
        Color[] bodyColors = { bodyBeige,bodyBlue,bodyKhaki,bodyRed,bodyBrown,bodyWhite};

        // GetInt returns 0 for a missing key, so a first run, or a poster cleared by WantedKilled,
        // takes this branch.
        if (PlayerPrefs.GetInt("wanted") == 0) // Gera um novo Cartaz para o jogador
        {
            firstNameNumber = Random.Range(0, firstNames.Length);
            // Rerolls until the first name differs from the last saved one. With no saved value
            // the default 0 is excluded, so the first poster never uses index 0.
            while (firstNameNumber == PlayerPrefs.GetInt("wtdFn")) // Gera um cartaz que não é o mesmo que o anterior
            {
                firstNameNumber = Random.Range(0, firstNames.Length);

            }

            lastNameNumber = 0;
            // Full names keep the crime with their own index; for example, index 2 always shows
            // crime 2.
            randomCrime = firstNameNumber;

            // Example: firstNameNumber 7 gets a surname from 1–18 and a crime from 5–30, while 3
            // keeps surname 0 and crime 3.
            if (firstNameNumber > 4) // Escolhe entre apenas Nomes ou Nomes compostos
            {
                lastNameNumber = Random.Range(1, lastNames.Length);
                randomCrime = Random.Range(5, crimes.Length);
            }

            // Range(0, 10) yields 0–9: 0–4 picks bounty 0 ($25, 50%), 6–9 picks bounty 1 ($40,
            // 40%), and only 5 picks bounty 2 ($60, 10%).
            int bountyChance = Random.Range(0, 10);

            if (bountyChance < 5) { bountyNumber = 0; } // Chance da Recompensa
            else if (bountyChance > 5) { bountyNumber = 1; }
            else if (bountyChance == 5) { bountyNumber = 2; }



            // Escolhe um chapéu e cor de terno para o personagem
            bodyNumber = Random.Range(0, bodyColors.Length);
            hatNumber = Random.Range(0, hatColors.Length);

            // Salva os dados do cartaz atual no jogo para ficar na tela mesmo se sair do menu!
            PlayerPrefs.SetInt("wtdFn", firstNameNumber);
            PlayerPrefs.SetInt("wtdLn", lastNameNumber);
            PlayerPrefs.SetInt("wtdCrm", randomCrime);
            PlayerPrefs.SetInt("wtdBty", bountyNumber);
            PlayerPrefs.SetInt("wtdBdy", bodyNumber);
            PlayerPrefs.SetInt("wtdHat", hatNumber);
            // hasHat is not drawn here; whatever value the field holds, from the Inspector or a
            // previous load, is saved as is.
            PlayerPrefs.SetInt("wtdHHat", hasHat);


            // Setting the flag makes later Starts load these keys instead of generating a new
            // poster.
            PlayerPrefs.SetInt("wanted", 1);
            Debug.Log("New Wanted poster!");
        }
        else
        { // Mostra o cartaz igual o anterior!
            // Reads back the keys written in the branch above. The indices are used unchecked to
            // index the arrays below, so the arrays must keep every stored index valid.
            firstNameNumber = PlayerPrefs.GetInt("wtdFn");
            lastNameNumber = PlayerPrefs.GetInt("wtdLn");
            randomCrime = PlayerPrefs.GetInt("wtdCrm");
            bountyNumber = PlayerPrefs.GetInt("wtdBty");
            bodyNumber = PlayerPrefs.GetInt("wtdBdy");
            hatNumber = PlayerPrefs.GetInt("wtdHat");
            hasHat = PlayerPrefs.GetInt("wtdHHat");

            Debug.Log("<color=white>Loading Wanted poster!</color>");
        }


        ///////////// Seta os dados do cartaz na tela! /////////////
        string lastNameForSpace = " ";
        // Index 0 is the empty surname, so the separating space is dropped as well.
        if(lastNameNumber == 0)
        {lastNameForSpace = "";}
        wantedName.text = firstNames[firstNameNumber]  + lastNameForSpace + lastNames[lastNameNumber];
        wantedDescription.text = LanguageDictionary.GetTranslation(crimes[randomCrime]);
        wantedBounty.text = "$" + bounties[bountyNumber].ToString();

        // A stored hasHat of 1 hides the hat image; the hat colour below is still applied.
        if (hasHat == 1) { hat.enabled = false; }

        hat.color = hatColors[hatNumber];
        body.color = bodyColors[bodyNumber];

    }

    /// <summary>
    /// Sets Level.manager.wanted to 0 and clears the PlayerPrefs flag so the next Start draws a new
    /// poster. It also counts the kill in Events, unlocks the bounty achievement and sets the pause
    /// icon; the visible reward follows after a delay.
    /// </summary>
    public void WantedKilled() // Recebe a recompensa!
    {
        Game.manager.Pause(false);
        // Invoke looks the method up by name, so renaming ScrapeAndReward must update this string;
        // the reward runs one second later.
        Invoke("ScrapeAndReward", 1);
        Level.manager.wanted = 0;
        PlayerPrefs.SetInt("wanted", 0);
        Events.Increment(Events.wantedPosters, 1);
        Achievements.Unlock("YOUR_ACHIEVEMENT_ID_LOCAL_BOUNTY_HUNT");

        // SET PAUSE BUTTON IMAGE
        MainUI.manager.pauseIcon.sprite = MainUI.manager.pauseIcons[1];

    }

    /// <summary>
    /// Shows the scrape overlay, sets Level.manager.wanted and Stats.manager.wantedPosters to 1,
    /// and credits the bounty for the in-memory bountyNumber (index 1 adds 40). It then plays the
    /// rip sound and replaces the bounty text with the translated "Dead".
    /// </summary>
    void ScrapeAndReward() // O cartaz é destruído!
    {
        Level.manager.wanted = 1;
        scrape.enabled = true;
        Stats.manager.wantedPosters = 1;

        Stats.manager.ChangeBalance(bounties[bountyNumber]); // Pegar mais $

        Audio.manager.Play("paperRip");
        wantedBounty.text = LanguageDictionary.GetTranslation("Dead");
    }
	
}
