// The pattern of a pet's colour swatches: UI/Dinosaurs/Color/{skin}_{color}.
public enum NPCSkinEnum
{
    NORMAL,
    SPOTTED,
    STRIPED
}
