/// <summary>
/// Seventeen enums whose members are named Item0 upward; each starts at 0 and counts up by one, so
/// a member's value equals its suffix, as in Item3 = 3.
/// </summary>
public enum ServiceLevel {Item0, Item1, Item2, Item3, Item4, Item5}
public enum ProductEdition {Item0, Item1, Item2, Item3}
public enum ActivationState {Item0, Item1}
public enum DeviceClass {Item0, Item1, Item2, Item3}
public enum ClientRole {Item0, Item1, Item2, Item3, Item4, Item5, Item6, Item7, Item8, Item9, Item10, Item11, Item12}
/// <summary>
/// FeatureFlag has no Flags attribute and uses sequential values from 0 to 15, so OR-ing two
/// members gives another member's value, not a distinct combination: Item1 | Item2 equals Item3.
/// </summary>
public enum FeatureFlag {Item0, Item1, Item2, Item3, Item4, Item5, Item6, Item7, Item8, Item9, Item10, Item11, Item12, Item13, Item14, Item15}
public enum DeliveryMode {Item0, Item1}
public enum BillingCycle {Item0, Item1, Item2}
public enum LicenseTier {Item0, Item1, Item2, Item3, Item4}
public enum RenewalPeriod {Item0, Item1, Item2, Item3, Item4, Item5, Item6}
public enum ReleaseMode {Item0, Item1}
public enum GroupKind {Item0, Item1, Item2, Item3, Item4, Item5, Item6, Item7, Item8, Item9}
public enum RequestStage {Item0, Item1, Item2}
public enum Availability {Item0, Item1}
public enum ConnectionState {Item0, Item1, Item2, Item3, Item4, Item5, Item6, Item7}
public enum UpdateChannel {Item0, Item1, Item2, Item3}
public enum RetryPolicy {Item0, Item1, Item2, Item3}
