/*
 * Maps a directional stick input to the neighbouring level button on one chapter's level-select
 * screen. ChangeSelection turns the input vector into a direction, and the Up/Down/Right/Left
 * wrappers pass it to GetButton. GetButton reads the selected button from the shared
 * PEControllerButtonNavigationManager and walks a fixed table of neighbours. The table treats the
 * twelve level buttons as four rows of three (1–3, 4–6, 7–9, 10–12), with the secret button to the
 * right of every row. A candidate is returned only when it is assigned and Interactable.
 * GetCurrentOnChapter picks the button the manager starts on when this chapter opens.
 */
using UnityEngine;

public class PEControllerMenuNavigationManager : MonoBehaviour {

	/// <summary>
	/// Private; callers from outside use the public Up/Down/Right/Left methods instead.
	/// </summary>
	private enum Direction{Up, Down, Right, Left};

	public PEControllerButton level1;
	public PEControllerButton level2;
	public PEControllerButton level3;
	public PEControllerButton level4;
	public PEControllerButton level5;
	public PEControllerButton level6;
	public PEControllerButton level7;
	public PEControllerButton level8;
	public PEControllerButton level9;
	public PEControllerButton level10;
	public PEControllerButton level11;
	public PEControllerButton level12;
	/// <summary>
	/// Reached by pressing Right from the end of any row. It is also reached from an inner button
	/// when the next button on its row is missing or not Interactable.
	/// </summary>
	public PEControllerButton levelSecret;

	/// <summary>
	/// Sets which row (1 to 4) pressing Left from the secret button returns to. Any other value
	/// makes Left from the secret button return null.
	/// </summary>
	public int levelSecretRow;

	/// <summary>
	/// Shared manager whose GetCurrent gives the selected button that GetButton compares against.
	/// </summary>
	public PEControllerButtonNavigationManager manager;

	/// <summary>
	/// Chapter index compared with the game's current discovered chapter in GetCurrentOnChapter.
	/// </summary>
	public int forChapter;

	/// <summary>
	/// Horizontal input wins over vertical because x is tested first, so (0.95, 0.95) goes Right.
	/// An axis must reach ±0.9 to count. A diagonal such as (0.6, 0.6) or a light push returns
	/// null, and the caller then leaves the selection unchanged.
	/// </summary>
	public PEControllerButton ChangeSelection(Vector2 controllerInput){

		if (controllerInput.x >= 0.9f) {
			return this.Right ();

		} else if (controllerInput.x <= -0.9f) {

			return this.Left ();

		} else if (controllerInput.y >= 0.9f) {

			return this.Up ();

		} else if (controllerInput.y <= -0.9f) {

			return this.Down ();

		}

		// Input under the threshold on both axes, including zero, ends here.
		return null;


	}

	/// <summary>
	/// Finds the current button by reference against each level field in turn. For the pressed
	/// direction it then tries candidates in a fixed order and returns the first one that is
	/// assigned and Interactable. A direction with no case, or with no usable candidate, returns
	/// null. Moving down prefers the button in the same column and falls back leftwards; for
	/// example, Down from level3 tries level6, then level5, then level4.
	/// </summary>
	private PEControllerButton GetButton(PEControllerMenuNavigationManager.Direction direction){

		if (manager.GetCurrent () == this.level1) {

			// Top-left button: Up and Left have no case, so they fall to default and return null.
			switch (direction) {
			case PEControllerMenuNavigationManager.Direction.Down:
				if (this.level4 != null && this.level4.Interactable) {
					return this.level4;
				}
				return null;

			case PEControllerMenuNavigationManager.Direction.Right:
					if(this.level2 != null && this.level2.Interactable){
						return this.level2;
					}	
					if (this.levelSecret != null && this.levelSecret.Interactable) {
						return this.levelSecret;
					} 
					return null;
			default:
				return null;
			}


		} else if (manager.GetCurrent () == this.level2) {
			switch (direction) {
			case PEControllerMenuNavigationManager.Direction.Left:
				if (this.level1 != null && this.level1.Interactable) {
					return this.level1;
				} 
				return null;

			case PEControllerMenuNavigationManager.Direction.Right:

					if(this.level3 != null && this.level3.Interactable){
						return this.level3;
					}
					if (this.levelSecret != null && this.levelSecret.Interactable) {
						return this.levelSecret;
					} 	
					return null;


			// Down tries the button below first, then slides left along the lower row. With level5
			// not Interactable and level4 Interactable, this returns level4.
			case PEControllerMenuNavigationManager.Direction.Down:
					if(this.level5 != null && this.level5.Interactable){
						return this.level5;
					}
					if (this.level4 != null && this.level4.Interactable) {
						return this.level4;
					}
					return null;
			default:
				return null;
			}


		} else if (manager.GetCurrent () == this.level3) {
			switch (direction) {
			case PEControllerMenuNavigationManager.Direction.Left:
				if (this.level2 != null && this.level2.Interactable) {
					return this.level2;
				} 	
				return null;

			// From the end of a row, Right leads only to the secret button.
			case PEControllerMenuNavigationManager.Direction.Right:
				if (this.levelSecret != null && this.levelSecret.Interactable) {
					return this.levelSecret;
				} 
				return null;


		case PEControllerMenuNavigationManager.Direction.Down:
			if (this.level6 != null && this.level6.Interactable) {
				return this.level6;
			}
			if (this.level5 != null && this.level5.Interactable) {
				return this.level5;
			}	
			if (this.level4 != null && this.level4.Interactable) {
				return this.level4;
			}
			return null;
			default:
				return null;
			}

		} else if (manager.GetCurrent () == this.level4) {
			switch (direction) {
			case PEControllerMenuNavigationManager.Direction.Up:
				if (this.level1 != null && this.level1.Interactable) {
					return this.level1;
				} 
				return null;

			case PEControllerMenuNavigationManager.Direction.Right:
				if (this.level5 != null && this.level5.Interactable) {
					return this.level5;
				}
				if (this.levelSecret != null && this.levelSecret.Interactable) {
					return this.levelSecret;
				} 
				return null;


			// Down from the left column has a single candidate, so a locked level7 means no move.
			case PEControllerMenuNavigationManager.Direction.Down:
				if (this.level7 != null && this.level7.Interactable) {
					return this.level7;
				}
				return null;

			default:
				return null;
			}

		} else if (manager.GetCurrent () == this.level5) {
			switch (direction) {
			case PEControllerMenuNavigationManager.Direction.Up:
				if (this.level2 != null && this.level2.Interactable) {
					return this.level2;
				} 
				return null;

			case PEControllerMenuNavigationManager.Direction.Right:
				if (this.level6 != null && this.level6.Interactable) {
					return this.level6;
				}
				if (this.levelSecret != null && this.levelSecret.Interactable) {
					return this.levelSecret;
				} 
				return null;


			case PEControllerMenuNavigationManager.Direction.Down:
				if (this.level8 != null && this.level8.Interactable) {
					return this.level8;
				}
				if (this.level7 != null && this.level7.Interactable) {
					return this.level7;
				}
				return null;

			// Left moves to the left neighbour on the row, with no fallback.
			case PEControllerMenuNavigationManager.Direction.Left:
				if (this.level4 != null && this.level4.Interactable) {
					return this.level4;
				}
				return null;

			default:
				return null;
			}

		} else if (manager.GetCurrent () == this.level6) {
			// Right-column button: Right goes straight to the secret button, and Down slides left
			// along the next row starting from level9.
			switch (direction) {
			case PEControllerMenuNavigationManager.Direction.Up:
				if (this.level3 != null && this.level3.Interactable) {
					return this.level3;
				} 
				return null;


			case PEControllerMenuNavigationManager.Direction.Down:
				if (this.level9 != null && this.level9.Interactable) {
					return this.level9;
				}
				if (this.level8 != null && this.level8.Interactable) {
					return this.level8;
				}
				if (this.level7 != null && this.level7.Interactable) {
					return this.level7;
				}
				return null;

			case PEControllerMenuNavigationManager.Direction.Left:
				if (this.level5 != null && this.level5.Interactable) {
					return this.level5;
				}
				return null;

			case PEControllerMenuNavigationManager.Direction.Right:
					if(this.levelSecret != null && this.levelSecret.Interactable){
						return this.levelSecret;
					} 
				return null;


			default:
				return null;
			}

		} else if (manager.GetCurrent () == this.level7) {
			switch (direction) {
			case PEControllerMenuNavigationManager.Direction.Up:
				if (this.level4 != null && this.level4.Interactable) {
					return this.level4;
				} 
				return null;

			case PEControllerMenuNavigationManager.Direction.Right:
				if (this.level8 != null && this.level8.Interactable) {
					return this.level8;
				}
				if (this.levelSecret != null && this.levelSecret.Interactable) {
					return this.levelSecret;
				}
				return null;


			case PEControllerMenuNavigationManager.Direction.Down:
				if (this.level10 != null && this.level10.Interactable) {
					return this.level10;
				}
				return null;

			default:
				return null;
			}

		} else if (manager.GetCurrent () == this.level8) {
		// Down from the middle column tries the button below, then bottom-left: level11, then
		// level10.
		switch (direction) {
		case PEControllerMenuNavigationManager.Direction.Up:
			if (this.level5 != null && this.level5.Interactable) {
				return this.level5;
			} 
			return null;

		case PEControllerMenuNavigationManager.Direction.Right:
			if (this.level9 != null && this.level9.Interactable) {
				return this.level9;
			}
			if (this.levelSecret != null && this.levelSecret.Interactable) {
				return this.levelSecret;
			}
			return null;


		case PEControllerMenuNavigationManager.Direction.Down:
			if (this.level11 != null && this.level11.Interactable) {
				return this.level11;
			}
			if (this.level10 != null && this.level10.Interactable) {
				return this.level10;
			}
			return null;

		case PEControllerMenuNavigationManager.Direction.Left:
			if (this.level7 != null && this.level7.Interactable) {
				return this.level7;
			}
			return null;

		default:
			return null;
		}

	} else if (manager.GetCurrent () == this.level9) {
		switch (direction) {
		case PEControllerMenuNavigationManager.Direction.Up:
			if (this.level6 != null && this.level6.Interactable) {
				return this.level6;
			} 
			return null;


		case PEControllerMenuNavigationManager.Direction.Down:
			if (this.level12 != null && this.level12.Interactable) {
				return this.level12;
			}
			if (this.level11 != null && this.level11.Interactable) {
				return this.level11;
			}
			if (this.level10 != null && this.level10.Interactable) {
				return this.level10;
			}
			return null;

		case PEControllerMenuNavigationManager.Direction.Right:
			if (this.levelSecret != null && this.levelSecret.Interactable) {
				return this.levelSecret;
			} 
			return null;

		case PEControllerMenuNavigationManager.Direction.Left:
			if (this.level8 != null && this.level8.Interactable) {
				return this.level8;
			}
			return null;

		default:
			return null;
		}

	} else if (manager.GetCurrent () == this.level10) {
		// Bottom-left button: only Up and Right are handled, so Down and Left return null.
		switch (direction) {
		case PEControllerMenuNavigationManager.Direction.Up:
			if (this.level7 != null && this.level7.Interactable) {
				return this.level7;
			} 
			return null;


		case PEControllerMenuNavigationManager.Direction.Right:
			if (this.level11 != null && this.level11.Interactable) {
				return this.level11;
			}
			if (this.levelSecret != null && this.levelSecret.Interactable) {
				return this.levelSecret;
			} 
			return null;

		default:
			return null;
		}

	} else if (manager.GetCurrent () == this.level11) {
		switch (direction) {
		case PEControllerMenuNavigationManager.Direction.Up:
			if (this.level8 != null && this.level8.Interactable) {
				return this.level8;
			} 
			return null;

		case PEControllerMenuNavigationManager.Direction.Right:

			if (this.level12 != null && this.level12.Interactable) {
				return this.level12;
			}
			if (this.levelSecret != null && this.levelSecret.Interactable) {
				return this.levelSecret;
			} 
			return null;

		case PEControllerMenuNavigationManager.Direction.Left:
			if (this.level10 != null && this.level10.Interactable) {
				return this.level10;
			} 
			return null;

		default:
			return null;
		}

	} else if (manager.GetCurrent () == this.level12) {
		// Bottom-right button: Down has no case and returns null.
		switch (direction) {
		case PEControllerMenuNavigationManager.Direction.Up:
			if (this.level9 != null && this.level9.Interactable) {
				return this.level9;
			} 
			return null;

		case PEControllerMenuNavigationManager.Direction.Right:
			if (this.levelSecret != null && this.levelSecret.Interactable) {
				return this.levelSecret;
			}
			return null;

		case PEControllerMenuNavigationManager.Direction.Left:
			if (this.level11 != null && this.level11.Interactable) {
				return this.level11;
			}
			return null;

		default:
			return null;
		}

	}else if (manager.GetCurrent () == this.levelSecret) {
		// Up and Down from the secret button aim at the top and bottom rows, trying the rightmost
		// button first and falling back leftwards. For example, Down with level12 locked tries
		// level11, then level10.
		switch (direction) {
		case PEControllerMenuNavigationManager.Direction.Up:
				if (this.level3 != null && this.level3.Interactable) {
					return this.level3;
				}
				if (this.level2 != null && this.level2.Interactable) {
					return this.level2;
				}
				if (this.level1 != null && this.level1.Interactable) {
					return this.level1;
				}
				return null;

		case PEControllerMenuNavigationManager.Direction.Down:
				if (this.level12 != null && this.level12.Interactable) {
					return this.level12;
				}
				if (this.level11 != null && this.level11.Interactable) {
					return this.level11;
				}
				if (this.level10 != null && this.level10.Interactable) {
					return this.level10;
				}
				return null;


		case PEControllerMenuNavigationManager.Direction.Left:
				// Left returns to the row named by levelSecretRow, again from right to left. With
				// levelSecretRow 3 and level9 not Interactable, it lands on level8 if that one is
				// Interactable.
				if (this.levelSecretRow == 1) {
					if (this.level3 != null && this.level3.Interactable) {
						return this.level3;
					}
					if (this.level2 != null && this.level2.Interactable) {
						return this.level2;
					}
					if (this.level1 != null && this.level1.Interactable) {
						return this.level1;
					}
					return null;

				} else if (this.levelSecretRow == 2) {
					if (this.level6 != null && this.level6.Interactable) {
						return this.level6;
					}
					if (this.level5 != null && this.level5.Interactable) {
						return this.level5;
					}
					if (this.level4 != null && this.level4.Interactable) {
						return this.level4;
					}
					return null;

				} else if (this.levelSecretRow == 3) {
					if (this.level9 != null && this.level9.Interactable) {
						return this.level9;
					}
					if (this.level8 != null && this.level8.Interactable) {
						return this.level8;
					}
					if (this.level7 != null && this.level7.Interactable) {
						return this.level7;
					}
					return null;

				} else if (this.levelSecretRow == 4) {
					if (this.level12 != null && this.level12.Interactable) {
						return this.level12;
					}
					if (this.level11 != null && this.level11.Interactable) {
						return this.level11;
					}
					if (this.level10 != null && this.level10.Interactable) {
						return this.level10;
					}
					return null;

				}
				return null;


		default:
			return null;
		}

	}

		// Reached when the current button matches none of this chapter's fields, such as a button
		// from another chapter.
		return null;

	}

	/// <summary>
	/// These four public wrappers are the only way in to GetButton and the private Direction enum.
	/// </summary>
	public PEControllerButton Up(){
		return this.GetButton (PEControllerMenuNavigationManager.Direction.Up);
	}

	public PEControllerButton Down(){
		return this.GetButton (PEControllerMenuNavigationManager.Direction.Down);
	}

	public PEControllerButton Right(){
		return this.GetButton (PEControllerMenuNavigationManager.Direction.Right);
	}

	public PEControllerButton Left(){
		return this.GetButton (PEControllerMenuNavigationManager.Direction.Left);
	}


	/// <summary>
	/// Chooses the starting button. When this chapter is the current discovered chapter, the most
	/// advanced platform index 0–11 maps to level1–level12, so 4 gives level5. Otherwise, when
	/// returning from a level, the current platform index maps the same way. An index outside 0–11,
	/// or neither condition holding, yields level1. If the first condition holds but its index is
	/// out of range, the return-from-level branch is not tried. Interactable is not checked here.
	/// </summary>
	public PEControllerButton GetCurrentOnChapter(){
		PEGameController gm = PEGameController.GetInstance ();
	
		if (gm.GetCurrentDiscoveredChapter () == this.forChapter) {
			if (gm.GetMostAdvancedPlatform () == 0) {
				return this.level1;
			} else if (gm.GetMostAdvancedPlatform () == 1) {
				return this.level2;
			} else if (gm.GetMostAdvancedPlatform () == 2) {
				return this.level3;
			} else if (gm.GetMostAdvancedPlatform () == 3) {
				return this.level4;
			} else if (gm.GetMostAdvancedPlatform () == 4) {
				return this.level5;
			} else if (gm.GetMostAdvancedPlatform () == 5) {
				return this.level6;
			} else if (gm.GetMostAdvancedPlatform () == 6) {
				return this.level7;
			} else if (gm.GetMostAdvancedPlatform () == 7) {
				return this.level8;
			} else if (gm.GetMostAdvancedPlatform () == 8) {
				return this.level9;
			} else if (gm.GetMostAdvancedPlatform () == 9) {
				return this.level10;
			} else if (gm.GetMostAdvancedPlatform () == 10) {
				return this.level11;
			} else if (gm.GetMostAdvancedPlatform () == 11) {
				return this.level12;
			}
		} else if (gm.IsReturnFromLevel ()) {
			// Only consulted when this is not the current discovered chapter.
			int currentLevel = gm.GetCurrentPlatform ();
			if (currentLevel == 0) {
				return this.level1;
			} else if (currentLevel == 1) {
				return this.level2;
			} else if (currentLevel == 2) {
				return this.level3;
			} else if (currentLevel == 3) {
				return this.level4;
			} else if (currentLevel == 4) {
				return this.level5;
			} else if (currentLevel == 5) {
				return this.level6;
			} else if (currentLevel == 6) {
				return this.level7;
			} else if (currentLevel == 7) {
				return this.level8;
			} else if (currentLevel == 8) {
				return this.level9;
			} else if (currentLevel == 9) {
				return this.level10;
			} else if (currentLevel == 10) {
				return this.level11;
			} else if (currentLevel == 11) {
				return this.level12;
			}
		}
		return this.level1;
	}
}
