/*
 * Declares the InControl action set for the game. Each field is a named PlayerAction created in
 * the constructor: stick directions, d-pad directions, in-level commands, menu commands and
 * chapter-menu jumps. The constructor only creates and names the actions; it adds no bindings.
 */
using InControl;

public class PEControllerPlayerActions : PlayerActionSet
{

	public PlayerAction up;
	public PlayerAction left;
	public PlayerAction down;
	public PlayerAction right;
	public PlayerTwoAxisAction move;

	public PlayerAction padNorth;
	public PlayerAction padEst;
	public PlayerAction padSud;
	public PlayerAction padWest;

	public PlayerAction resetPlatform;
	public PlayerAction goToMenu;
	public PlayerAction help;
	public PlayerAction pass;

	public PlayerAction select;
	public PlayerAction scrollUp;
	public PlayerAction scrollDown;
	public PlayerAction setting;
	public PlayerAction credit;

	public PlayerAction goToPersephone;
	public PlayerAction goToDemeter;
	public PlayerAction goToDemeterFromHades;
	public PlayerAction goToHades;

	public PlayerTwoAxisAction navigate;


	public PEControllerPlayerActions()
	{
		// The strings are the names InControl stores for each action.
		up = CreatePlayerAction( "move stick up" );
		left = CreatePlayerAction( "move stick left" );
		down = CreatePlayerAction( "move stick down" );
		right = CreatePlayerAction( "move stick right" );
		// The two-axis action takes the negative side first: left/right form its X axis and
		// down/up its Y axis, so pressing right gives positive X.
		move = CreateTwoAxisPlayerAction( left, right, down, up );

		padNorth = CreatePlayerAction( "move pad up" );
		padEst = CreatePlayerAction( "move pad right" );
		padSud = CreatePlayerAction( "move pad down" );
		padWest = CreatePlayerAction( "move pad left" );

		resetPlatform = CreatePlayerAction( "reset platform" );
		goToMenu = CreatePlayerAction( "go to menu" );
		help = CreatePlayerAction( "get the puzzle solution" );
		pass = CreatePlayerAction( "pass the cinematic or quit solution" );

		select = CreatePlayerAction( "select a platform" );
		scrollUp = CreatePlayerAction("menu scroll up");
		scrollDown = CreatePlayerAction("menu scroll down");
		setting = CreatePlayerAction("menu go to settiongs");
		credit = CreatePlayerAction("menu go to credit");

		goToPersephone = CreatePlayerAction("go to persephone menu");
		goToDemeter = CreatePlayerAction("go to demeter menu");
		goToDemeterFromHades = CreatePlayerAction("go to demeter menu from hades menu");
		goToHades = CreatePlayerAction("go to hades menu");

		// navigate is built from the same four stick actions as move, so both report the same
		// stick vector.
		navigate = CreateTwoAxisPlayerAction (left, right, down, up);
	}

}
