/// <summary>
/// Events that can start an action, from Unity lifecycle callbacks through use, conversations, age
/// changes, music cues and trigger contacts; explicit, gapped values from 0 to 200, not bit flags.
/// </summary>
public enum TriggerTypes
{
	OnAwake                          = 0,
	OnEnable                         = 1,
	OnStart                          = 2,
	OnUpdate                         = 3,
	OnUse                            = 25,
	OnPlayerStart                    = 35,
	OnPlayerCancelAction             = 40,
	OnConversationStart              = 50,
	OnConversationEnd                = 51,
	OnAgeChange                      = 60,
	OnBeforeSceneStartMusicThemePlay = 65,
	OnAfterSceneStartMusicThemePlay  = 67,
	OnGroup                          = 70,
	OnChain                          = 75,
	OnTrigger                        = 100,
	OnTriggerEnter                   = 120,
	OnTriggerExit                    = 140,
	OnManualTrigger                  = 200
}
