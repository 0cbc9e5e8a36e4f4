/*
 * Shows one look of a character by turning on only the matching child among sibling variants in
 * containers held by the CharacterProperty on the same object: haircuts, hair colors, beards, eye
 * colors and skin colors. Awake counts the variants from the hierarchy, Start applies the starting
 * values, and each Toggle method advances an index with wraparound before calling its Set method.
 * Hair color is one index shared by the children of each haircut, each beard and the hat hair
 * group, so setting it re-applies haircut and beard. Every haircut change ends in
 * UpdateHairWithHat, which hides or swaps hair while a hat is worn.
 */
using UnityEngine;

public class CharacterAppearance : MonoBehaviour
{
    [Header("Replace hair when using Hat")]
    [Space(12)]
    public Transform replaceWithHatHairGroup;

    [Header("Character Skin References")]
    [Space(12)]
    public Transform[] skinGroups;

    [Header("Character Starting Style")]
    [Space(12)]
    public int startingHaircut;
    public int startingBeard, startingHairColor, startingEyeColor, startingSkinColor;

    /// <summary>
    /// 0 means no beard, and a value n shows beard child n - 1.
    /// </summary>
    public int numBeard {get; private set;}
    public int hairNum {get; private set;}
    public int hairColorNum {get; private set;}
    public int skinColor { get; private set; }
    public int eyeColorNum { get; private set; }

    private CharacterProperty character;
    /// <summary>
    /// These counts are read in Awake and stay 0 when the container is missing. maxBeards is the
    /// beard child count plus one for the no-beard choice, so with three beards toggling runs 1, 2,
    /// 3, 0.
    /// </summary>
    private int maxBeards;
    private int maxHairs;
    private int maxHairColors;

    /// <summary>
    /// Cycles 0, 1, 2, 0 with a fixed count of three, which matches the three children of each skin
    /// group.
    /// </summary>
    public void ToggleSkinColor()
    {
        skinColor++;
        if (skinColor >= 3)
        {
            skinColor = 0;
        }
        SetSkinColor(skinColor);
    }

    public void ToggleBeard()
    {
        numBeard++;
        if (numBeard >= maxBeards)
        {
            numBeard = 0;
        }
        SetBeard(numBeard);
    }

    public void ToggleHaircut()
    {
        hairNum++;
        if (hairNum >= maxHairs)
        {
            hairNum = 0;
        }
        SetHaircut(hairNum);
    }

    public void ToggleHairColor()
    {
        hairColorNum++;
        if (hairColorNum >= maxHairColors)
        {
            hairColorNum = 0;
        }
        SetHairColor(hairColorNum);
    }

    /// <summary>
    /// Color variants live under each haircut and each beard, so both views are rebuilt to pick up
    /// the new index.
    /// </summary>
    public void SetHairColor(int newHairColorNum)
    {
        hairColorNum = newHairColorNum;
        SetHaircut(hairNum);
        UpdateBeardView();
    }

    /// <summary>
    /// Turns on haircut child hairNum and, inside it, only color child hairColorNum, and turns
    /// every other haircut off. Without a hair container nothing changes, not even hairNum.
    /// </summary>
    public void SetHaircut(int hairCutNum)
    {
        if (character.containerHair == null)
        {
            return;
        }
        hairNum = hairCutNum;
        for (int i = 0; i < character.containerHair.childCount; i++)
        {
            Transform hair = character.containerHair.GetChild(i);
            hair.gameObject.SetActive(i == hairNum);
            if (i == hairNum)
            {
                for (int j = 0; j < hair.childCount; j++)
                {
                    hair.GetChild(j).gameObject.SetActive(j == hairColorNum);
                }
            }
        }
        // Runs last so that a worn hat again hides or swaps the haircut just shown.
        UpdateHairWithHat();
    }

    /// <summary>
    /// isReleasingHat forces the hat-free layout, whatever headInteractable still holds.
    /// </summary>
    public void UpdateHairWithHat(bool isReleasingHat = false)
    {
        if (character.containerHair == null)
        {
            return;
        }
        // A hat counts only if something is on the head and its hideHairOnWearing flag is set.
        bool isWearingHat = character.headInteractable && character.headInteractable.hideHairOnWearing;
        if (isReleasingHat)
        {
            isWearingHat = false;
        }
        // There are three layouts: a replacement hair group if one is set, otherwise a fixed
        // haircut for males, otherwise named parts inside the current haircut color.
        if (replaceWithHatHairGroup != null)
        {
            if (isWearingHat)
            {
                character.containerHair.GetChild(hairNum).gameObject.SetActive(false);
                character.containerHair.GetChild(hairNum).GetChild(hairColorNum).gameObject.SetActive(false);
                replaceWithHatHairGroup.gameObject.SetActive(true);
                for (int i = 0; i < replaceWithHatHairGroup.childCount; i++)
                {
                    replaceWithHatHairGroup.GetChild(i).gameObject.SetActive(i == hairColorNum);
                }
            }
            else
            {
                replaceWithHatHairGroup.gameObject.SetActive(false);
                character.containerHair.GetChild(hairNum).gameObject.SetActive(true);
                character.containerHair.GetChild(hairNum).GetChild(hairColorNum).gameObject.SetActive(true);
            }
        }
        else if (character.characterGender == CharacterGender.Male)
        {
            if (isWearingHat)
            {
                for (int i = 0; i < character.containerHair.childCount; i++)
                {
                    Transform hair = character.containerHair.GetChild(i);
                    // Males with a hat show haircut child 1 in the current color. hairNum is left
                    // as it is, so the hat-free branch brings back the chosen cut.
                    hair.gameObject.SetActive(i == 1);
                    if (i == 1)
                    {
                        for (int j = 0; j < hair.childCount; j++)
                        {
                            hair.GetChild(j).gameObject.SetActive(j == hairColorNum);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < character.containerHair.childCount; i++)
                {
                    Transform hair = character.containerHair.GetChild(i);
                    hair.gameObject.SetActive(i == hairNum);
                    if (i == hairNum)
                    {
                        for (int j = 0; j < hair.childCount; j++)
                        {
                            hair.GetChild(j).gameObject.SetActive(j == hairColorNum);
                        }
                    }
                }
            }
        }
        else
        {
            // Find looks only at direct children of the active haircut's color variant, and any of
            // the three parts that is missing is skipped.
            Transform hide = character.containerHair.GetChild(hairNum).GetChild(hairColorNum).Find("HideWithHat");
            Transform visible = character.containerHair.GetChild(hairNum).GetChild(hairColorNum).Find("VisibleWithoutHat");
            Transform alternative = character.containerHair.GetChild(hairNum).GetChild(hairColorNum).Find("VisibleWithHat");

            if (hide != null)
            {
                hide.gameObject.SetActive(!isWearingHat);
            }
            if (visible != null)
            {
                visible.gameObject.SetActive(!isWearingHat);
            }
            if (alternative != null)
            {
                alternative.gameObject.SetActive(isWearingHat);
            }
        }
    }

    public void SetBeard(int newBeard)
    {
        numBeard = newBeard;
        UpdateBeardView();
    }

    /// <summary>
    /// Healthy and sick eyes use the same index, so the color carries over to the sick eyes.
    /// Without a normal eye container nothing changes.
    /// </summary>
    public void SetEyeColor(int newEyeColor)
    {
        if (character.containerEyesNormal == null)
        {
            return;
        }
        eyeColorNum = newEyeColor;
        for (int i = 0; i < character.containerEyesNormal.childCount; i++)
        {
            character.containerEyesNormal.GetChild(i).gameObject.SetActive(eyeColorNum == i);
        }
        if (character.containerEyesSick != null)
        {
            for (int i = 0; i < character.containerEyesSick.childCount; i++)
            {
                character.containerEyesSick.GetChild(i).gameObject.SetActive(eyeColorNum == i);
            }
        }
    }

    public void SetSkinColor(int newSkinColor)
    {
        skinColor = newSkinColor;
        for (int i = 0; i < skinGroups.Length; i++)
        {
            skinGroups[i].GetChild(0).gameObject.SetActive(skinColor == 0);
            skinGroups[i].GetChild(1).gameObject.SetActive(skinColor == 1);
            skinGroups[i].GetChild(2).gameObject.SetActive(skinColor == 2);
        }
        // The sick mouth variants are indexed by skin color.
        if (character.containerMouthSick != null)
        {
            for (int j = 0; j < character.containerMouthSick.childCount; j++)
            {
                character.containerMouthSick.GetChild(j).gameObject.SetActive(skinColor == j);
            }
        }
    }

    private void UpdateBeardView()
    {
        if (character.containerBeard != null)
        {
            for (int i = 0; i < character.containerBeard.childCount; i++)
            {
                // Numbers shift by one here: numBeard 0 hides every beard, and numBeard 2 shows
                // child 1.
                character.containerBeard.GetChild(i).gameObject.SetActive(i == numBeard - 1);
                if (i == numBeard - 1)
                {
                    Transform beard = character.containerBeard.GetChild(i);
                    for (int j = 0; j < beard.childCount; j++)
                    {
                        beard.GetChild(j).gameObject.SetActive(j == hairColorNum);
                    }
                }
            }    
        }
    }

    /// <summary>
    /// character is fetched here so it is set before Start or any Set call. maxHairColors comes
    /// from the first haircut only, so every haircut is expected to have that many color children.
    /// </summary>
    void Awake()
    {
        character = GetComponent<CharacterProperty>();
        if (character.containerHair != null)
        {
            maxHairs = character.containerHair.childCount;
            maxHairColors = character.containerHair.GetChild(0).childCount;         
        }
        if (character.containerBeard != null)
        {
            maxBeards = character.containerBeard.childCount + 1;
        }
    }

    private void Start()
    {
        // SetHaircut runs with hairColorNum still at its current value, and SetHairColor then
        // rebuilds the haircut and beard in the starting color.
        SetHaircut(startingHaircut);
        SetHairColor(startingHairColor);
        SetBeard(startingBeard);
        SetEyeColor(startingEyeColor);
        SetSkinColor(startingSkinColor);
    }
}
