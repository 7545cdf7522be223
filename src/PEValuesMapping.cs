/// <summary>
/// Gathers the game's fixed values in one place: achievement ids, animator, mixer and object names,
/// scene names, tags, resource names, save keys and a few counts. Groups are sorted by prefix, and
/// entries within a group by name, so numeric groups such as ARTEFACT appear out of value order.
/// Every member is a const, so nothing here can change at run time. PEPluginsManager uses
/// SAVE_FILE_NAME both as the local file name and as the cloud-save key.
/// </summary>
public static class PEValuesMapping
{
	/// <summary>
	/// All 22 ACH_ values equal their own constant names. The string is what leaves the code, so a
	/// constant can be renamed freely, while changing a string changes the id everywhere it is
	/// used.
	/// </summary>
	public const string ACH_ALIVE = "ACH_ALIVE";
	public const string ACH_BURNING_CAVERN = "ACH_BURNING_CAVERN";
	public const string ACH_CLEAR_CLEAN = "ACH_CLEAR_CLEAN";
	public const string ACH_DEADLY_SOLUTION = "ACH_DEADLY_SOLUTION";
	public const string ACH_DEATH_KEY = "ACH_DEATH_KEY";
	public const string ACH_FALSE_HELLENISTIC = "ACH_FALSE_HELLENISTIC";
	public const string ACH_FERTILE_LAND = "ACH_FERTILE_LAND";
	public const string ACH_FIRST_STEPS = "ACH_FIRST_STEPS";
	public const string ACH_FLOOR_LAVA = "ACH_FLOOR_LAVA";
	public const string ACH_FROZEN_LAND = "ACH_FROZEN_LAND";
	public const string ACH_GREEN_WELCOME = "ACH_GREEN_WELCOME";
	public const string ACH_HATS_OFF = "ACH_HATS_OFF";
	public const string ACH_ICE_FLOOR = "ACH_ICE_FLOOR";
	public const string ACH_KILL_FIRE = "ACH_KILL_FIRE";
	public const string ACH_POISONOUS_HELL = "ACH_POISONOUS_HELL";
	public const string ACH_SANDY_PACE = "ACH_SANDY_PACE";
	public const string ACH_STONE_PATHWAY = "ACH_STONE_PATHWAY";
	public const string ACH_THE_END = "ACH_THE_END";
	public const string ACH_UNDERGROUND_PINE = "ACH_UNDERGROUND_PINE";
	public const string ACH_WELCOME_JUNGLE = "ACH_WELCOME_JUNGLE";
	public const string ACH_WHAT_THIS = "ACH_WHAT_THIS";
	public const string ACH_WINDY_HELL = "ACH_WINDY_HELL";

	public const string ANIMATOR_PROP_BOSSMENU = "bossMenu";
	public const string ANIMATOR_PROP_DEPARTURE = "departure";
	public const string ANIMATOR_PROP_DIE = "die";
	public const string ANIMATOR_PROP_TAP = "tap";

	/// <summary>
	/// Ordered by value they run none 0, stone 1, fire 2, puppet 3. Because NONE is 0, an int left
	/// at its default reads as no artefact. Only the three nonzero ids have a matching
	/// TAG_ARTEFACT_ name.
	/// </summary>
	public const int ARTEFACT_FIRE = 2;
	public const int ARTEFACT_NONE = 0;
	public const int ARTEFACT_PUPPET = 3;
	public const int ARTEFACT_STONE = 1;

	/// <summary>
	/// If passed to AudioMixer.SetFloat, each must equal a parameter exposed on the mixer. For any
	/// other name SetFloat returns false and changes nothing.
	/// </summary>
	public const string AUDIOMIXER_PARAMETER_MVOLUME = "MusicVolume";
	public const string AUDIOMIXER_PARAMETER_SFXVOLUME = "SFXVolume";

	/// <summary>
	/// Plain object names, like the GO_ values and START_CHOICE_MANAGER. Looked up with
	/// GameObject.Find, a name finds only an active object with exactly that name and gives null
	/// otherwise.
	/// </summary>
	public const string BOSS_FIGHT_MANAGER = "BossFightManager";

	public const string CAMERAS = "Cameras";

	public const string CINEMATIC_DIRECTOR_CHINA = "CinematicDirectorChina";

	public const string FADING_SCREEN = "blackFadingScreen";

	public const string GO_BG_SECRET_MANAGER = "SecretBackgroundManager";
	public const string GO_BUTTON_PROGRESS = "ButtonProgress";
	public const string GO_HADES_PROGRESS_BAR = "HadesProgressBar";

	public const int HADES_PROGRESSION_BARS = 6;

	/// <summary>
	/// Given to PESupervisorAudio.PlayClip, this value and the PC_AUDIO_ and PUSHWOOD_AUDIO values
	/// must equal a clip's name exactly. GetClip returns null when nothing matches, and Play then
	/// only makes sure an AudioSource exists and plays nothing, so a wrong name fails silently.
	/// </summary>
	public const string INTERSCREEN_AUDIO = "InterScreen";

	/// <summary>
	/// Default is Unity's built-in layer name. The other three work only if the project defines
	/// them, and LayerMask.NameToLayer returns -1 for a name it does not know.
	/// </summary>
	public const string LAYER_CURRENT = "Current";
	public const string LAYER_DEFAULT = "Default";
	public const string LAYER_NEXT = "Next";
	public const string LAYER_UNDER = "Under";

	/// <summary>
	/// MAX_CHAPTER matches the ten numbered scene names below, chapter_1 to chapter_10. The Demeter
	/// and Persephone limits are set on their own and are not derived from it.
	/// </summary>
	public const int MAX_CHAPTER = 10;
	public const int MAX_CHAPTER_DEMETER = 9;
	public const int MAX_CHAPTER_PERSEPHONE = 5;

	/// <summary>
	/// PARAMETER_TRUE equals the text that true.ToString() produces in .NET.
	/// </summary>
	public const string PARAMETER_BOOLEAN_ID = "booleanId";
	public const string PARAMETER_BOOLEAN_VALUE = "booleanValue";
	public const string PARAMETER_TRIGGER = "trigger";
	public const string PARAMETER_TRUE = "True";

	public const string PC_AUDIO_IMPACT_FLESH = "ImpactFlesh";
	public const string PC_AUDIO_IMPACT_STONE = "ImpactStone";

	public const string PUSHWOOD_AUDIO = "PushWood";

	public const string REFERENCE_CINEMATICS = "music_cinematics";

	/// <summary>
	/// Bare names with no folder part. Set on a PESpawnerTile, a name is looked up by
	/// Resources.Load inside a Resources folder, and a name that matches no asset makes
	/// GetSpawnInstance throw a PEException naming the resource and the tile.
	/// </summary>
	public const string RES_BOULDER = "Boulder";
	public const string RES_PLAYABLE_CHARACTER = "PlayableCharacter";
	public const string RES_PLAYABLE_CHARACTER_DEMETER = "PlayableCharacterDemeter";
	public const string RES_PLAYABLE_CHARACTER_HADES = "PlayableCharacterHades";
	public const string RES_WOOD_BOX = "WoodBox";

	/// <summary>
	/// Apart from SAVE_FILE_NAME these are snake_case strings. Stored through the ES3 class, a
	/// changed key no longer finds data saved under its old text, and Load with a default then
	/// returns the default.
	/// </summary>
	public const string SAVE_BOSS_ACCESSIBLE = "boss_accessible";
	public const string SAVE_BOSS_BEATEN = "boss_beaten";
	public const string SAVE_BOSS_BUTTON_ANIMATION_SEEN = "boss_button_animation_seen";
	public const string SAVE_BOSS_FINISHED = "boss_finished";
	public const string SAVE_CHAPTER_SECRETS = "chapter_secrets";
	public const string SAVE_CURRENT_CHAPTER_NAME = "current_chapter_name";
	public const string SAVE_CURRENT_CHAPTER_NUMBER = "current_chapter_number";
	public const string SAVE_CURRENT_DISCOVERED_CHAPTER = "current_discovered_chapter";
	public const string SAVE_CURRENT_PLATFORM = "current_platform";
	public const string SAVE_DEMETER_FINISHED = "demeter_finished";
	public const string SAVE_DEMETER_MENU_SEEN = "demeter_menu_seen";
	/// <summary>
	/// PEPluginsManager joins this name to Application.persistentDataPath for the local file and
	/// passes it to PushFile, PullFile and GetPushTime as the cloud name. The ES3 class builds its
	/// paths the same way, so both reach the same file, and renaming it strands existing local and
	/// cloud saves.
	/// </summary>
	public const string SAVE_FILE_NAME = "persephone.es3";
	public const string SAVE_FINISHED_CHAPTER = "finished_chapter";
	public const string SAVE_FIRST_CHAPTER_DISCOVERED = "first_chapter_discovered";
	public const string SAVE_FIRST_CINEMATIC_SEEN = "first_cinematic_seen";
	public const string SAVE_HADES_CURRENT_LEVEL = "hades_current_level";
	public const string SAVE_HADES_FINISHED = "hades_finished";
	public const string SAVE_HADES_MENU_SEEN = "hades_menu_seen";
	public const string SAVE_MAIN_MENU_SEEN = "main_menu_seen";
	public const string SAVE_MOST_ADVANCE_PLATFORM = "most_advance_platform";
	public const string SAVE_MUSIC_LEVEL = "music_level";
	public const string SAVE_SFX_LEVEL = "sfx_level";
	public const string SAVE_SIXTH_CHAPTER_DISCOVERED = "sixth_chapter_discovered";
	public const string SAVE_TOTAL_TIME_PLAYED = "total_time_played";

	/// <summary>
	/// Numbered chapters run from 1 to 10, and only chapters 1 to 3 have an _event scene name.
	/// </summary>
	public const string SCENENAME_BOSS = "chapter_boss";
	public const string SCENENAME_CHAPTER_1 = "chapter_1";
	public const string SCENENAME_CHAPTER_10 = "chapter_10";
	public const string SCENENAME_CHAPTER_1_EVENT = "chapter_1_event";
	public const string SCENENAME_CHAPTER_2 = "chapter_2";
	public const string SCENENAME_CHAPTER_2_EVENT = "chapter_2_event";
	public const string SCENENAME_CHAPTER_3 = "chapter_3";
	public const string SCENENAME_CHAPTER_3_EVENT = "chapter_3_event";
	public const string SCENENAME_CHAPTER_4 = "chapter_4";
	public const string SCENENAME_CHAPTER_5 = "chapter_5";
	public const string SCENENAME_CHAPTER_6 = "chapter_6";
	public const string SCENENAME_CHAPTER_7 = "chapter_7";
	public const string SCENENAME_CHAPTER_8 = "chapter_8";
	public const string SCENENAME_CHAPTER_9 = "chapter_9";
	public const string SCENENAME_CHOICE = "start_choice";
	public const string SCENENAME_CINEMATIC_1 = "cinematic_1";
	public const string SCENENAME_CINEMATIC_END1 = "cinematic_end1";
	public const string SCENENAME_CINEMATIC_END2 = "cinematic_end2";
	public const string SCENENAME_CINEMATIC_PRE_END = "cinematic_pre_end";
	public const string SCENENAME_CREDIT = "credits";
	public const string SCENENAME_DEMETER = "menu_demeter";
	public const string SCENENAME_DEMETERCONTENT = "menu_demeter_content";
	public const string SCENENAME_DEMETER_CINEMATIC_1 = "demeter_cinematic_1";
	public const string SCENENAME_DEMETER_CINEMATIC_2 = "demeter_cinematic_2";
	public const string SCENENAME_DEMETER_CINEMATIC_END = "demeter_cinematic_end";
	public const string SCENENAME_HADES = "menu_hades";
	public const string SCENENAME_HADESCONTENT = "menu_hades_content";
	public const string SCENENAME_HADES_CINEMATIC_1 = "hades_cinematic_1";
	public const string SCENENAME_HADES_CINEMATIC_END = "hades_cinematic_end";
	public const string SCENENAME_SECRET = "chapter_secret";
	public const string SCENENAME_SECRET_DEMETER = "chapter_secret_demeter";
	public const string SCENENAME_SOLUTION = "solution";
	public const string SCENENAME_START = "menu_start";
	public const string SCENENAME_STARTCONTENT = "menu_start_content";

	public const string SLIDER_MUSIC = "SliderMusic";
	public const string SLIDER_SFX = "SliderSFX";

	public const string START_CHOICE_MANAGER = "StartChoiceManager";

	/// <summary>
	/// Tags compare as exact strings and must exist in the project's tag list;
	/// GameObject.FindWithTag throws for a tag that is not defined. Two values spell Bolder where
	/// RES_BOULDER spells Boulder, and the two spellings are not interchangeable.
	/// </summary>
	public const string TAG_ACTIVATOR_TILE = "ActivatorTile";
	public const string TAG_ARTEFACT_FIRE = "ArtefactFire";
	public const string TAG_ARTEFACT_PUPPET = "ArtefactPuppet";
	public const string TAG_ARTEFACT_STONE = "ArtefactStone";
	public const string TAG_BACK_SECRET = "BackSecret";
	public const string TAG_BAD_ROOT = "BadRoot";
	public const string TAG_BF_RANDOM_KILL = "BfRandomKill";
	public const string TAG_BOLDER_ENEMIES = "BolderEnemies";
	public const string TAG_BOX_GENERATOR = "BoxGenerator";
	public const string TAG_BOX_TILE = "BoxTile";
	public const string TAG_BRIDGE_TILE = "BridgeTile";
	public const string TAG_CERBER_FX = "CerberFx";
	public const string TAG_CHARACTER = "Character";
	public const string TAG_CHECKPOINT_TILE = "CheckpointTile";
	public const string TAG_CIRCUIT_GROUND = "CircuitGround";
	public const string TAG_CORPS = "Corps";
	public const string TAG_DEMETER_ARROW_360 = "DemeterArrow360";
	public const string TAG_DEMETER_SECRET_ROOT = "DemeterSecretRoot";
	public const string TAG_DOOR_TILE = "DoorTile";
	public const string TAG_END_TILE = "EndTile";
	public const string TAG_FX = "Fx";
	public const string TAG_FX_ARROW = "FxArrow";
	public const string TAG_GO_SECRET = "GoSecret";
	public const string TAG_GROUND_BREAKING = "GroundBreaking";
	public const string TAG_GROUND_HADES = "GroundHades";
	public const string TAG_GROUND_TILE = "GroundTile";
	public const string TAG_ICE_GROUND = "IceGround";
	public const string TAG_LAUNCH_ARROW = "LaunchArrow";
	public const string TAG_LAUNCH_BOLDER = "LaunchBolder";
	public const string TAG_LAVA = "Lava";
	public const string TAG_OUT_OF_GAME = "OutOfGame";
	public const string TAG_PLANT_BRIDGE_TILE = "PlantBridgeTile";
	public const string TAG_POISON = "Poison";
	public const string TAG_POISON_DELAYED = "PoisonDelayed";
	public const string TAG_POISON_FINAL = "PoisonFinal";
	public const string TAG_POWDER_BOX = "PowderBox";
	public const string TAG_POWDER_CIRC_MOVABLE = "PowderCircMovable";
	public const string TAG_RIVER_TILE = "RiverTile";
	public const string TAG_SPIKE_HOLE_TILE = "SpikeHoleTile";
	public const string TAG_START_TILE = "StartTile";
	public const string TAG_STILL_WATER_TILE = "StillWaterTile";
	public const string TAG_TELEPORTER = "Teleporter";
	public const string TAG_TRASH = "Trash";
	public const string TAG_TRASH_HOLE = "TrashHole";
	public const string TAG_WOOD_GROUND_WALL = "WoodGroundWall";
}
