// a menu driven by PEGameController (keys and pad) while the menu mode is on
public interface IPEGUIMenu
{
	void PrepareNextScreen(bool swipe = false);
	void PreparePreviousScreen();
	bool IsOnExitConfirmation();
	void Exit();
	void ToggleQuitScreen(bool show = false);
	bool IsOnMainScreen();
	bool IsOnSettings();
	void LoadCredit();
	bool IsDemeter();
	bool IsHades();
	bool IsPersephone();
	void ChangeToDemeterMenu();
	void ChangeToHadesMenu();
	void ChangeToPersephoneMenu();
	PEControllerButtonNavigationManager GetButtonManager();
}
