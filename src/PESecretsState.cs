public enum PESecretsState
{
	NoSecret = -1,
	NotDiscovered = 0,
	InProgress = 1,
	Resolved = 2,
	Animated = 3
}
