/// <summary>
/// Three energy kinds: UIEnergyType_0 is 0, then sp is 1 and rl is 2.
/// </summary>
internal enum UIEnergyType { UIEnergyType_0, UIEnergyType_sp, UIEnergyType_rl }
