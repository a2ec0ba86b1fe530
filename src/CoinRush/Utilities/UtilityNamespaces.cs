// Game files name the utility namespaces by their last part (GameUtilities.InstantiateEntity,
// TestUtilities.GenerateTestLayout) while importing only CoinRush.Utilities, which does not bring
// nested namespaces into scope; these aliases make those names resolve everywhere.
global using GameUtilities = CoinRush.Utilities.GameUtilities;
global using TestUtilities = CoinRush.Utilities.TestUtilities;
