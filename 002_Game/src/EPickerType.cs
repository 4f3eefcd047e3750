/// <summary>
/// Picker kinds chosen by this value: a city picker or a sex picker.
/// </summary>
public enum EPickerType
{
    City = 0,
    Sex = 1,
}
