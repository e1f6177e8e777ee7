/*
 * Checks that setting BMThemeHelper.ThemeName re-skins BMThemeSprite objects and shows or hides
 * BMThemeDefault objects, including one made after the switch. It also checks that an unknown
 * theme name leaves everything as it was.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Themed objects as a prefab would hold them: a sprite with an entry per theme, and an object
/// that the night theme hides.
/// </summary>
public class ThemeTests
{
    /// <summary>
    /// Two empty collections serve only as identities, compared with Assert.Same.
    /// </summary>
    private readonly tk2dSpriteCollectionData day = new tk2dSpriteCollectionData();
    private readonly tk2dSpriteCollectionData night = new tk2dSpriteCollectionData();

    public ThemeTests()
    {
        GameRun.Start();
    }

    /// <summary>
    /// Made inactive and then shown, as a prefab's object is enabled with its fields filled.
    /// </summary>
    private tk2dSprite ThemedSprite(string name)
    {
        GameObject obj = new GameObject(name);
        obj.SetActive(false);
        tk2dSprite sprite = obj.AddComponent<tk2dSprite>();
        sprite.SetSprite(day, name);
        BMThemeSprite themed = obj.AddComponent<BMThemeSprite>();
        // useOffset lets the night item's offset move the sprite; back on day, with no offset, it
        // returns to zero.
        themed.useOffset = true;
        themed.themeItems = new[]
        {
            new ThemeItemSprite { themeName = "day", collection = day },
            new ThemeItemSprite { themeName = "night", collection = night, color = Color.gray, offset = new Vector2(1f, 2f) },
        };
        obj.SetActive(true);
        return sprite;
    }

    [Fact]
    public void ThemeChangeResprisesRecoloursAndHidesRegisteredItemsAndUnknownChangesNothing()
    {
        tk2dSprite board = ThemedSprite("board_bg");
        GameObject sun = new GameObject("sun");
        sun.AddComponent<BMThemeDefault>().themeItems = new[]
        {
            new ThemeItem { themeName = "day" },
            new ThemeItem { themeName = "night", enabled = false },
        };

        BMThemeHelper.ThemeName = "night";
        Assert.Same(night, board.Collection);
        Assert.Equal("board_bg", board.spriteName);
        Assert.Equal(Color.gray, board.color);
        Assert.Equal(new Vector3(1f, 2f, 0f), board.transform.localPosition);
        Assert.False(sun.activeSelf);

        // A sprite enabled after the switch takes the current theme at once.
        tk2dSprite later = ThemedSprite("frame");
        Assert.Same(night, later.Collection);

        // sepia has no item, so board keeps the night collection and sun stays hidden.
        BMThemeHelper.ThemeName = "sepia";
        Assert.Same(night, board.Collection);
        Assert.False(sun.activeSelf);

        BMThemeHelper.ThemeName = "day";
        Assert.Same(day, board.Collection);
        // The day item sets no colour, yet the colour goes back to white.
        Assert.Equal(Color.white, board.color);
        Assert.Equal(Vector3.zero, board.transform.localPosition);
        Assert.True(sun.activeSelf);
    }
}
