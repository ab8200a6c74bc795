public static class AchievementIdExtensions
{
    // The achievement's id in Google Play Games (the constants of GooglePlayGameServicesIds).
    public static string ToGooglePlayId(this ACHIEVEMENT_ID id)
    {
        switch (id)
        {
            case ACHIEVEMENT_ID.BEACH_STONE_PUZZLE: return GooglePlayGameServicesIds.achievement_red_passage;
            case ACHIEVEMENT_ID.DESERT_TRAPDOOR: return GooglePlayGameServicesIds.achievement_open_sesame;
            case ACHIEVEMENT_ID.MAKE_COFFEE: return GooglePlayGameServicesIds.achievement_coffee_time;
            case ACHIEVEMENT_ID.CYAN_STONE: return GooglePlayGameServicesIds.achievement_cyan_stone;
            case ACHIEVEMENT_ID.BELLS_PUZZLE: return GooglePlayGameServicesIds.achievement_the_sound_of_welcome;
            case ACHIEVEMENT_ID.INNER_BEING: return GooglePlayGameServicesIds.achievement_be_you_mii;
            case ACHIEVEMENT_ID.GREEN_STONE: return GooglePlayGameServicesIds.achievement_green_stone;
            case ACHIEVEMENT_ID.TEMPLE_PUZZLE: return GooglePlayGameServicesIds.achievement_fragmented_life;
            case ACHIEVEMENT_ID.SCORE_OF_TRUST: return GooglePlayGameServicesIds.achievement_score_of_trust;
            case ACHIEVEMENT_ID.VOLCANO_HEART: return GooglePlayGameServicesIds.achievement_pace_down_pulses;
            case ACHIEVEMENT_ID.BUSH_HUNGER: return GooglePlayGameServicesIds.achievement_hunger;
            case ACHIEVEMENT_ID.ICE_BLOCK: return GooglePlayGameServicesIds.achievement_frozen_passage;
            case ACHIEVEMENT_ID.ORANGE_STONE: return GooglePlayGameServicesIds.achievement_orange_stone;
            case ACHIEVEMENT_ID.SCORE_OF_PLAYTIME: return GooglePlayGameServicesIds.achievement_score_of_playtime;
            case ACHIEVEMENT_ID.RECOVER_ENERGY: return GooglePlayGameServicesIds.achievement_recovering_energy;
            case ACHIEVEMENT_ID.CATH_HAMSTER: return GooglePlayGameServicesIds.achievement_enforce_order;
            case ACHIEVEMENT_ID.PERSONAL_RAIN: return GooglePlayGameServicesIds.achievement_personal_rain;
            case ACHIEVEMENT_ID.MAGIC_ROOM_BRIDGE: return GooglePlayGameServicesIds.achievement_bridging;
            case ACHIEVEMENT_ID.CHEESE_MAKING: return GooglePlayGameServicesIds.achievement_dairying;
            case ACHIEVEMENT_ID.CHANGE_WATER: return GooglePlayGameServicesIds.achievement_household_chores;
            case ACHIEVEMENT_ID.ELDER_MINIM: return GooglePlayGameServicesIds.achievement_a_strange_meeting;
            case ACHIEVEMENT_ID.FISH_AND_WORM: return GooglePlayGameServicesIds.achievement_a_love_story;
            case ACHIEVEMENT_ID.MUSIC_BOX: return GooglePlayGameServicesIds.achievement_js_bach;
            case ACHIEVEMENT_ID.TRANSITION: return GooglePlayGameServicesIds.achievement_transition;
            case ACHIEVEMENT_ID.SWEATER: return GooglePlayGameServicesIds.achievement_fighting_the_cold;
            case ACHIEVEMENT_ID.CALM_DOWN_BIRDY: return GooglePlayGameServicesIds.achievement_calming_down;
            case ACHIEVEMENT_ID.BUBBLE_PUZZLE: return GooglePlayGameServicesIds.achievement_one_huge_bubble;
            case ACHIEVEMENT_ID.CALL_BIRDY: return GooglePlayGameServicesIds.achievement_call_a_friend;
            case ACHIEVEMENT_ID.CAPSULE_VEHICLE: return GooglePlayGameServicesIds.achievement_custom_made_vehicle;
            case ACHIEVEMENT_ID.FLUTE_FROM_REED: return GooglePlayGameServicesIds.achievement_the_sound_of_the_reed;
            case ACHIEVEMENT_ID.WORM_INNER_BEING: return GooglePlayGameServicesIds.achievement_talk_to_you_mii;
            case ACHIEVEMENT_ID.GO_TO_DUMP: return GooglePlayGameServicesIds.achievement_the_dump;
            case ACHIEVEMENT_ID.SCORE_OF_SADNESS: return GooglePlayGameServicesIds.achievement_score_of_sadness;
            case ACHIEVEMENT_ID.FEED_CATERPILLAR: return GooglePlayGameServicesIds.achievement_hunger_2;
            case ACHIEVEMENT_ID.CHAPTER_1_COMPLETED: return GooglePlayGameServicesIds.achievement_chapter_1;
            case ACHIEVEMENT_ID.CHAPTER_2_COMPLETED: return GooglePlayGameServicesIds.achievement_chapter_2;
            case ACHIEVEMENT_ID.CHAPTER_3_COMPLETED: return GooglePlayGameServicesIds.achievement_chapter_3;
            case ACHIEVEMENT_ID.CHAPTER_4_COMPLETED: return GooglePlayGameServicesIds.achievement_chapter_4;
            case ACHIEVEMENT_ID.COFFEE_BEAN: return GooglePlayGameServicesIds.achievement_observation_skills;
            case ACHIEVEMENT_ID.UNLOCK_TRAP_DOOR: return GooglePlayGameServicesIds.achievement_unlocking;
            case ACHIEVEMENT_ID.TRUST: return GooglePlayGameServicesIds.achievement_trust;
        }
        return null;
    }
}
