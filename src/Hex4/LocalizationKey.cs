/*
 * Gives each localization key string a C# identifier, so code can name a text entry without
 * writing the literal. Every member is a public const string, which the compiler copies into each
 * assembly that uses it, so an edited value reaches other assemblies only after they are rebuilt.
 * Values are lowercase snake_case. Most are whole keys. Those whose value ends in an underscore
 * form a whole key only once a suffix is joined on: COLOR + "red" yields "color_red". Identifiers
 * are grouped by prefix, such as UI_, BUTTON_, OBJECTIVE_ and FB_.
 */
namespace Alsanor.Hex4
{
    /// <summary>
    /// Contains string constants used for localization keys.
    /// </summary>
    public static class LocalizationKey
    {
        /// <summary>
        /// Code that uses a constant receives only its string value. Renaming an identifier
        /// therefore changes no key, while editing a value changes the key that every user passes
        /// on.
        /// </summary>
        public const string UI_QUIT_TITLE                       = "ui_quit_title";
        public const string UI_QUIT_TEXT                        = "ui_quit_text";
        public const string UI_PAUSE_TITLE                      = "ui_pause_title";
        public const string UI_START_TITLE                      = "ui_defeat_title";
        public const string UI_HELP_TITLE                       = "ui_help_title";
        public const string UI_HELP_CAPTION                     = "ui_help_caption";
        public const string UI_HELP_CAPTION_ENERGY              = "ui_help_caption_energy";
        public const string UI_LOADING_TITLE                    = "ui_loading_title";
        public const string UI_ADDLIVES_TITLE                   = "ui_addlives_title";
        public const string UI_ADDLIVES_BUYLIVES_TEXT           = "ui_addlives_buylives_text";
        public const string UI_ADDLIVES_ASKFRIENDS_TEXT         = "ui_addlives_askfriends_text";
        public const string UI_ADDLIVES_NEXT_LIFE_IN_TEXT       = "ui_addlives_next_life_in_text";
        public const string UI_ADDENERGY_TITLE                  = "ui_addenergy_title";
        public const string UI_ADDENERGY_BUYENERGY_TEXT         = "ui_addenergy_buyenergy_text";
        public const string UI_ADDENERGY_ASKFRIENDS_TEXT        = "ui_addenergy_askfriends_text";
        public const string UI_ADDENERGY_NEXT_LIFE_IN_TEXT      = "ui_addenergy_next_life_in_text";
        public const string UI_ADDENERGY_ENERGY_FULL            = "ui_addenergy_energy_full";
        public const string UI_ENERGYADDED_TITLE                = "ui_energyadded_title";
        public const string UI_ENERGYADDED_PURCHASE_SUCCESSFUL_TEXT = "ui_energyadded_purchase_successful_text";
        /// <summary>
        /// Despite PREFIX in the identifier, the value has no trailing underscore, so it is a whole
        /// key like its neighbours and not a stem.
        /// </summary>
        public const string UI_ENERGY_PREFIX                    = "ui_energy_prefix";
        public const string UI_ADDCOIN_NO_MORE                  = "ui_addcoin_no_more";
        public const string UI_ADDCOIN_MORE                     = "ui_anything_more";
        public const string UI_ADDCURRENCY_CAPTION              = "ui_addcurrency_caption";
        public const string UI_ADDCURRENCY_PAYMENT_DISABLE      = "ui_addcurrency_payment_disabled";
        public const string UI_LIVESADDED_TITLE                 = "ui_livesadded_title";
        public const string UI_LIVESADDED_PURCHASE_SUCCESSFUL_TEXT = "ui_livesadded_purchase_successful_text";
        public const string UI_APPHUD_LIVES_FULL                = "ui_apphud_lives_full";
        public const string UI_GAMEHUD_MOVES                    = "ui_gamehud_moves";
        public const string UI_GAMEHUD_OBJECTIVE                = "ui_gamehud_objective";
        public const string UI_EXTRAMOVES_TITLE                 = "ui_extramoves_title";
        public const string UI_EXTRAMOVES_MOVES                 = "ui_extramoves_moves";
        /// <summary>
        /// Each _ALMOST key is a separate whole entry beside its plain twin, UI_EXTRAMOVES_TITLE
        /// and UI_EXTRAMOVES_TEXT. Nothing here switches between them; the using code must pick the
        /// constant it wants.
        /// </summary>
        public const string UI_EXTRAMOVES_TITLE_ALMOST          = "ui_extramoves_title_almost";
        public const string UI_EXTRAMOVES_TEXT                  = "ui_extramoves_text";
        public const string UI_EXTRAMOVES_TEXT_ALMOST           = "ui_extramoves_text_almost";
        public const string UI_CLIMBERCONTINUE_TITLE            = "ui_climbercontinue_title";
        public const string UI_CLIMBERCONTINUE_CAPTION          = "ui_climbercontinue_caption";
        public const string UI_CLIMBERCONTINUE_CALLTOACTION     = "ui_climbercontinue_calltoaction";
        public const string UI_VICTORY_TITLE                    = "ui_victory_title";
        public const string UI_VICTORY_BUBBLE                   = "ui_victory_bubble";
        public const string UI_VICTORY_REFILL_BADGE             = "ui_victory_refill_badge";
        public const string UI_SURRENDER_TITLE                  = "ui_surrender_title";
        public const string UI_SURRENDER_BUBBLE                 = "ui_surrender_bubble";
        public const string UI_SURRENDER_TEXT                   = "ui_surrender_text";
        public const string UI_DEFEAT_TITLE                     = "ui_defeat_title";
        public const string UI_DEFEAT_BUBBLE                    = "ui_defeat_bubble";
        /// <summary>
        /// The companion activation texts are all whole keys, one per companion kind, with no
        /// stem-plus-suffix form. A new kind therefore needs its own constant here rather than a
        /// new suffix.
        /// </summary>
        public const string UI_COMPANION_ACTIVATE_COLORCHANGER  = "ui_companion_activate_colorchanger";
        public const string UI_COMPANION_ACTIVATE_COLORCOLLECT  = "ui_companion_activate_colorcollect";
        public const string UI_COMPANION_ACTIVATE_INSTABOMB     = "ui_companion_activate_instabomb";
        public const string UI_COMPANION_ACTIVATE_BOMBCLASSIC   = "ui_companion_activate_bombclassic";
        public const string UI_COMPANION_ACTIVATE_STARDROID     = "ui_companion_activate_stardroid";
        public const string UI_COMPANION_ACTIVATE_MAGNETO       = "ui_companion_activate_magneto";
        public const string UI_COMPANION_ACTIVATE_COLUMNBURSTER = "ui_companion_activate_columnburster";
        public const string UI_COMPANION_ACTIVATE_ROWBURSTER    = "ui_companion_activate_rowburster";
        public const string UI_COMPANION_ACTIVATE_SNAKE         = "ui_companion_activate_snake";
        public const string UI_COMPANION_FULL_CHARGED_GHOST_TEXT  = "ui_companion_full_charged_ghost_text";
        public const string UI_COMPANION_ACTIVATE_COLOR_LIMITER = "ui_companion_activate_color_limiter";
        public const string UI_COMPANION_ACTIVATE_MATCHO        = "ui_companion_activate_matcho";
        /// <summary>
        /// Singular and plural wording are separate whole keys, and nothing in this class chooses
        /// between them. The using code must map a count to a constant itself, for example 1 to
        /// _SINGULAR and 2 to _PLURAL, and a translation needs both entries.
        /// </summary>
        public const string UI_COMPANION_RUNNING_COLOR_LIMITER_SINGULAR = "ui_companion_running_color_limiter_singular";
        public const string UI_COMPANION_RUNNING_COLOR_LIMITER_PLURAL   = "ui_companion_running_color_limiter_plural";
        public const string UI_COMPANION_RUNNING_MATCHO_SINGULAR        = "ui_companion_running_matcho_singular";
        public const string UI_COMPANION_RUNNING_MATCHO_PLURAL          = "ui_companion_running_matcho_plural";

        public const string UI_WONBANNER_TITLE                  = "ui_wonbanner_title";
        public const string UI_CONNECT_TITLE                    = "ui_connect_title";
        public const string UI_CONNECT_CAPTION                  = "ui_connect_caption";
        public const string UI_CONNECT_PREFILL                  = "ui_connect_prefill";

        public const string UI_SETTINGS_TITLE                   = "ui_settings_title";
        public const string UI_SETTINGS_SUBTITLE                = "ui_settings_subtitle";
        public const string UI_SETTINGS_LEFT_OPTION             = "ui_settings_left_option";
        public const string UI_SETTINGS_RIGHT_OPTION            = "ui_settings_right_option";
        public const string UI_SETTINGS_SOUND_OPTION            = "ui_settings_sound_option";
        public const string UI_SETTINGS_MUSIC_OPTION            = "ui_settings_music_option";
        public const string UI_SETTINGS_LIVESFULL_OPTION        = "ui_settings_livesfull_option";
        public const string UI_SETTINGS_REMINDERS_OPTION        = "ui_settings_reminders_option";

        public const string UI_INBOX_TITLE                      = "ui_inbox_title";
        public const string UI_HIGHSCORE_TITLE                  = "ui_highscore_title";
        public const string UI_HIGHSCORE_SENDALL                = "ui_highscore_sendall";
        public const string UI_UPDATE_TITLE                     = "ui_update_title";
        public const string UI_UPDATE_UPDATE                    = "ui_update_update";
        public const string UI_UPDATE_POSTPONE                  = "ui_update_postpone";
        public const string UI_UPDATE_CAPTION                   = "ui_update_caption";

        public const string UI_PURCHASE_IN_PROGRESS_INFO        = "ui_purchase_in_progress_info";
        public const string UI_PURCHASE_FAILED_TITLE            = "ui_purchase_failed_title";
        public const string UI_PURCHASE_FAILED_INFO             = "ui_purchase_failed_info";
        public const string UI_PURCHASE_SUCCESSFUL_TITLE        = "ui_purchase_successful_title";
        public const string UI_PURCHASE_SUCCESSFUL_INFO         = "ui_purchase_successful_info";

        public const string UI_RATE_US_TITLE                    = "ui_rate_us_title";
        public const string UI_RATE_US_CAPTION                  = "ui_rate_us_caption";

        public const string UI_WORLDMAP_COMING_SOON             = "ui_worldmap_coming_soon";
        /// <summary>
        /// Both identifier and value end in an underscore, marking these two as stems. For example,
        /// UI_MFS_TITLE_ + "1" gives "ui_mfs_title_1", while the stem alone ends in a bare
        /// underscore.
        /// </summary>
        public const string UI_MFS_TITLE_                       = "ui_mfs_title_";
        public const string UI_MFS_BUTTON_                      = "ui_mfs_button_";
        public const string UI_NEWINTRO_LOGIN_INCENTIVE         = "ui_newintro_login_incentive";
        public const string BUTTON_BUYLIVES                     = "button_buylives";
        public const string BUTTON_EXTRAMOVES_BUYMOVES          = "button_extramoves_buymoves";
        public const string BUTTON_EXTRAMOVES_CONTINUE          = "button_extramoves_continue";
        public const string BUTTON_CLIMBERCONTINUE_BUYCONTINUE  = "button_climbercontinue_buycontinue";
        public const string BUTTON_CLIMBERCONTINUE_CONTINUE     = "button_climbercontinue_continue";
        public const string BUTTON_ASKFRIENDS_LIVES             = "button_aksfriends_lives";
        public const string BUTTON_NEWINTRO_PLAY                = "button_newintro_play";
        public const string BUTTON_NEWINTRO_LOGIN               = "button_newintro_login";
        public const string BUTTON_ADDCURRENCY_RETRY            = "button_addcurrency_retry";
        public const string BUTTON_OK                           = "button_ok";
        public const string BUTTON_CANCEL                       = "button_cancel";
        public const string BUTTON_QUIT                         = "button_quit";
        public const string BUTTON_RESUME                       = "button_resume";
        public const string BUTTON_LOADING                      = "button_loading";
        public const string BUTTON_PLAY                         = "button_play";
        public const string BUTTON_CONTINUE                     = "button_continue";
        public const string BUTTON_NEXT                         = "button_next";
        public const string BUTTON_REPLAY                       = "button_replay";
        public const string BUTTON_RETRY                        = "button_retry";
        public const string BUTTON_ACTIVATE                     = "button_activate";
        public const string BUTTON_LOGIN                        = "button_login";
        public const string BUTTON_LOGOUT                       = "button_logout";
        public const string BUTTON_ACCEPT                       = "button_accept";
        public const string BUTTON_SELECTALL                    = "button_selectall";
        public const string BUTTON_RATE_US                      = "button_rate_us";
        public const string BUTTON_DECLINE                      = "button_decline";
        public const string BUTTON_SEND                         = "button_send";
        public const string OBJECTIVE_COLLECT                   = "objective_collect";
        public const string OBJECTIVE_COINS                     = "objective_coins";
        public const string OBJECTIVE_CLEAR                     = "objective_clear";
        public const string OBJECTIVE_SCORE                     = "objective_score";
        public const string OBJECTIVE_LABEL                     = "objective_label";
        public const string OBJECTIVE_BOSS                      = "objective_boss";
        /// <summary>
        /// The identifier has no trailing underscore, but its value "color_" does, so it reads like
        /// a whole key yet is a stem.
        /// </summary>
        public const string COLOR                               = "color_";
        /// <summary>
        /// These two values differ only by the final underscore. UI_COMPANION_LABEL is a whole key,
        /// and UI_COMPANION_TYPE is a stem. Joining a suffix onto the wrong one loses the
        /// separator: UI_COMPANION_LABEL + "x" gives "ui_meowpowerx", not "ui_meowpower_x".
        /// </summary>
        public const string UI_COMPANION_LABEL                  = "ui_meowpower";
        public const string UI_COMPANION_TYPE                   = "ui_meowpower_";
        public const string UI_STAR_TARGET                      = "ui_star_target";
        public const string UI_FRIEND_SCORE_TARGET              = "ui_friend_score_target";
        public const string UI_SCORE_TARGET                     = "ui_score_target";
        public const string UI_SCORE                            = "ui_score";
        /// <summary>
        /// The constant holds the key under which the separator text is stored, not the separator
        /// itself. Inserting it straight into a formatted number would put the text
        /// "thousands_separator" there.
        /// </summary>
        public const string THOUSANDS_SEPARATOR                 = "thousands_separator";

        public const string HINT_MATCH_CORRECT_AMOUNT           = "hint_match_correct_amount";

        public const string UI_BOOST_PURCHASE_TITLE             = "ui_boost_purchase_title";
        public const string UI_BOOST_PURCHASE_TIMER_HOURS_MINUTES_SECONDS = "ui_boost_purchase_timer_hours_minutes_seconds";
        /// <summary>
        /// The values start with "boosts_", not "ui_", and end in an underscore, so they are stems
        /// even though the identifiers carry neither UI-style underscore ending.
        /// </summary>
        public const string UI_BOOST_INFO                       = "boosts_info_";
        public const string UI_BOOST_NAME                       = "boosts_name_";
        public const string UI_BOOST_PURCHASE_NO_TIMER          = "ui_boost_purchase_no_timer";
        public const string UI_BOOST_PURCHASE_PACKAGE_SIZE      = "ui_boost_purchase_package_size";
        public const string UI_BOOSTSHOP_TITLE                  = "ui_boostshop_title";
        public const string UI_BOOSTSHOP_INVENTORY              = "ui_boostshop_inventory";
        public const string UI_BOOSTSHOP_ASK_FOR_HELP           = "ui_boostshop_ask_for_help";
        public const string UI_BOOSTSHOP_SUCCESS_TITLE          = "ui_boostshop_success_title";
        public const string UI_BOOSTSHOP_SUCCESS_INFO           = "ui_boostshop_success_info";
        public const string UI_BOOSTSHOP_SUCCESS_CONTINUE       = "ui_boostshop_success_continue";
        /// <summary>
        /// When searching translation data, the value says "boosts" where the identifier says
        /// BOOST.
        /// </summary>
        public const string UI_BOOST_TIMES                      = "ui_boosts_times";
        /// <summary>
        /// The UI_ in these identifiers has no counterpart in the values. The first two are stems
        /// starting "boosts_". UI_BOOSTS_UNLOCKED_TITLE is a whole key starting with the singular
        /// "boost_".
        /// </summary>
        public const string UI_BOOSTS_DESCRIPTION_              = "boosts_description_";
        public const string UI_BOOSTS_BUY_TITLE_                = "boosts_buy_title_";
        public const string UI_BOOSTS_UNLOCKED_TITLE            = "boost_unlocked_title";

        public const string UI_PRECHARGE_TITLE                  = "ui_precharge_title";
        public const string UI_PRECHARGE_NOT_AVAILABLE          = "ui_precharge_not_available";
        public const string UI_PRECHARGE_AVAILABLE              = "ui_prefill_ask_friends";

        /// <summary>
        /// Both are stems ending in an underscore, so each names an entry only once a suffix is
        /// appended.
        /// </summary>
        public const string FB_REQUEST_TITLE_                  = "fb_request_title_";
        public const string FB_REQUEST_MESSAGE_                = "fb_request_message_";

        public const string FB_SHARE_STAR_MESSAGE_              = "fb_share_star_message_";
        public const string FB_SHARE_MYPAGE_MESSAGE_            = "fb_share_mypage_message_";
        /// <summary>
        /// The FB_SHARE_RANKUP_ identifiers lack a trailing underscore, yet their values are stems,
        /// and the values say "rank" where the identifiers say RANKUP. For example,
        /// FB_SHARE_RANKUP_TITLE + "2" gives "fb_share_rank_title_2".
        /// </summary>
        public const string FB_SHARE_RANKUP_TITLE               = "fb_share_rank_title_";
        public const string FB_SHARE_RANKUP_MESSAGE             = "fb_share_rank_message_";
        public const string FB_SHARE_RANKUP_IMAGEURL            = "fb_share_rank_img_";

        /// <summary>
        /// These are stems as well, so the OK and FAILED texts each need a suffix before they name
        /// an entry.
        /// </summary>
        public const string FB_SHARE_OK_MESSAGE_                = "fb_share_ok_message_";
        public const string FB_SHARE_FAILED_MESSAGE_            = "fb_share_failed_message_";

        //Start talk
        public const string START_TALK_UNRECOM                 = "start_talk_unrecom";
        public const string START_TALK_RECOM                    = "start_talk_recom";
        public const string START_SWITCH_BT                     = "start_swithbutton";

        //end talk
        public const string VICTORY_TALK_RECOM                  = "victory_talk_recom";
        public const string VICTORY_TALK_UNRECOM                = "victory_talk_unrecom";

        /// <summary>
        /// These five are whole keys sharing the "ui_identityconflict_" start. Adding another
        /// option means adding another constant, not appending a suffix.
        /// </summary>
        public const string UI_IDENTITYCONFLICT_TITLE = "ui_identityconflict_title";
        public const string UI_IDENTITYCONFLICT_DESCRIPTION = "ui_identityconflict_description";
        public const string UI_IDENTITYCONFLICT_CONTINUE = "ui_identityconflict_continue";
        public const string UI_IDENTITYCONFLICT_SWITCH_TO_NEW = "ui_identityconflict_switch_to_new";
        public const string UI_IDENTITYCONFLICT_SWITCH_TO_EXISTING = "ui_identityconflict_switch_to_existing";
    }
}
