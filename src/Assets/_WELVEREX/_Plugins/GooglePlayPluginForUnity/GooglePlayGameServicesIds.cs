/// <summary>
/// Gathers the achievement identifiers as public string constants in one static class, with no
/// state, no methods and no required call order. Every value follows one pattern: the field name in
/// upper case, with the achievement_ prefix turned into ACHIEVEMENT_ID_, so achievement_red_passage
/// holds ACHIEVEMENT_ID_RED_PASSAGE. Because they are const, the values are copied into referencing
/// code when it compiles, so a change to one reaches only code that is rebuilt.
/// </summary>
public static class GooglePlayGameServicesIds
{
    /// <summary>
    /// Values are case-sensitive strings, so any change in spelling or case makes a different
    /// identifier.
    /// </summary>
    public const string achievement_red_passage = "ACHIEVEMENT_ID_RED_PASSAGE";

    public const string achievement_open_sesame = "ACHIEVEMENT_ID_OPEN_SESAME";

    public const string achievement_coffee_time = "ACHIEVEMENT_ID_COFFEE_TIME";

    public const string achievement_cyan_stone = "ACHIEVEMENT_ID_CYAN_STONE";

    public const string achievement_the_sound_of_welcome = "ACHIEVEMENT_ID_THE_SOUND_OF_WELCOME";

    public const string achievement_be_you_mii = "ACHIEVEMENT_ID_BE_YOU_MII";

    public const string achievement_green_stone = "ACHIEVEMENT_ID_GREEN_STONE";

    public const string achievement_fragmented_life = "ACHIEVEMENT_ID_FRAGMENTED_LIFE";

    /// <summary>
    /// Not to be confused with achievement_trust at the end of the class; the names overlap but the
    /// values differ.
    /// </summary>
    public const string achievement_score_of_trust = "ACHIEVEMENT_ID_SCORE_OF_TRUST";

    public const string achievement_pace_down_pulses = "ACHIEVEMENT_ID_PACE_DOWN_PULSES";

    /// <summary>
    /// Paired with achievement_hunger_2 further down; only the _2 suffix keeps the two values
    /// apart.
    /// </summary>
    public const string achievement_hunger = "ACHIEVEMENT_ID_HUNGER";

    public const string achievement_frozen_passage = "ACHIEVEMENT_ID_FROZEN_PASSAGE";

    public const string achievement_orange_stone = "ACHIEVEMENT_ID_ORANGE_STONE";

    public const string achievement_score_of_playtime = "ACHIEVEMENT_ID_SCORE_OF_PLAYTIME";

    public const string achievement_recovering_energy = "ACHIEVEMENT_ID_RECOVERING_ENERGY";

    public const string achievement_enforce_order = "ACHIEVEMENT_ID_ENFORCE_ORDER";

    public const string achievement_personal_rain = "ACHIEVEMENT_ID_PERSONAL_RAIN";

    public const string achievement_bridging = "ACHIEVEMENT_ID_BRIDGING";

    public const string achievement_dairying = "ACHIEVEMENT_ID_DAIRYING";

    public const string achievement_household_chores = "ACHIEVEMENT_ID_HOUSEHOLD_CHORES";

    public const string achievement_a_strange_meeting = "ACHIEVEMENT_ID_A_STRANGE_MEETING";

    public const string achievement_a_love_story = "ACHIEVEMENT_ID_A_LOVE_STORY";

    public const string achievement_js_bach = "ACHIEVEMENT_ID_JS_BACH";

    public const string achievement_transition = "ACHIEVEMENT_ID_TRANSITION";

    public const string achievement_fighting_the_cold = "ACHIEVEMENT_ID_FIGHTING_THE_COLD";

    public const string achievement_calming_down = "ACHIEVEMENT_ID_CALMING_DOWN";

    public const string achievement_one_huge_bubble = "ACHIEVEMENT_ID_ONE_HUGE_BUBBLE";

    public const string achievement_call_a_friend = "ACHIEVEMENT_ID_CALL_A_FRIEND";

    public const string achievement_custom_made_vehicle = "ACHIEVEMENT_ID_CUSTOM_MADE_VEHICLE";

    public const string achievement_the_sound_of_the_reed = "ACHIEVEMENT_ID_THE_SOUND_OF_THE_REED";

    public const string achievement_talk_to_you_mii = "ACHIEVEMENT_ID_TALK_TO_YOU_MII";

    public const string achievement_the_dump = "ACHIEVEMENT_ID_THE_DUMP";

    public const string achievement_score_of_sadness = "ACHIEVEMENT_ID_SCORE_OF_SADNESS";

    public const string achievement_hunger_2 = "ACHIEVEMENT_ID_HUNGER_2";

    /// <summary>
    /// The four chapter ids share the form achievement_chapter_N holding ACHIEVEMENT_ID_CHAPTER_N,
    /// for N from 1 to 4.
    /// </summary>
    public const string achievement_chapter_1 = "ACHIEVEMENT_ID_CHAPTER_1";

    public const string achievement_chapter_2 = "ACHIEVEMENT_ID_CHAPTER_2";

    public const string achievement_chapter_3 = "ACHIEVEMENT_ID_CHAPTER_3";

    public const string achievement_chapter_4 = "ACHIEVEMENT_ID_CHAPTER_4";

    public const string achievement_observation_skills = "ACHIEVEMENT_ID_OBSERVATION_SKILLS";

    public const string achievement_unlocking = "ACHIEVEMENT_ID_UNLOCKING";

    /// <summary>
    /// A new achievement id placed after this one keeps the pattern if it uses the same prefix and
    /// casing.
    /// </summary>
    public const string achievement_trust = "ACHIEVEMENT_ID_TRUST";
}
