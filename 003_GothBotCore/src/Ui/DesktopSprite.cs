/*
 * Horizontal motion and placement math for a desktop sprite. DesktopSpriteMotion keeps a position
 * and a direction of -1 or 1, moves by speed times a capped elapsed time, and reflects off the
 * bounds' edges while flipping direction. DesktopSpritePosition converts between pixel locations
 * and percentages of the usable area, which is the bounds minus the sprite size. Both conversions
 * clamp their inputs so the results stay inside the bounds.
 */
using System;
using System.Drawing;

namespace GothBot.Core.Ui;

public sealed class DesktopSpriteMotion
{
    public DesktopSpriteMotion(
        double x,
        int direction,
        double speedPixelsPerSecond = 100d)
    {
        X = x;
        // Any negative direction becomes -1; zero or positive becomes 1.
        Direction = direction < 0 ? -1 : 1;
        SpeedPixelsPerSecond = Math.Max(0, speedPixelsPerSecond);
    }

    public double X { get; private set; }
    public int Direction { get; private set; }
    public double SpeedPixelsPerSecond { get; set; }

    public void Advance(double elapsedSeconds, Rectangle bounds, int spriteWidth)
    {
        if (elapsedSeconds <= 0 || bounds.Width <= 0 || spriteWidth <= 0)
        {
            return;
        }

        var min = bounds.Left;
        // This is the furthest the sprite's left edge may go; bounds from 0 to 800 with a 100 wide
        // sprite give a max of 700.
        var max = Math.Max(min, bounds.Right - spriteWidth);
        // When the sprite is at least as wide as the bounds, it is pinned to the left edge and its
        // direction is left as it was.
        if (max <= min)
        {
            X = min;
            return;
        }

        // The elapsed time cap keeps a delayed animation tick from translating the
        // sprite across the desktop in one large step.
        X += Direction *
             Math.Max(0, SpeedPixelsPerSecond) *
             Math.Min(elapsedSeconds, 0.25);

        // Reflection example: overshooting max 700 to 730 gives 670 and sets direction to -1. A
        // loop is used because a step longer than the range can also overshoot the opposite edge.
        while (X < min || X > max)
        {
            if (X > max)
            {
                X = max - (X - max);
                Direction = -1;
            }
            else
            {
                X = min + (min - X);
                Direction = 1;
            }
        }
    }

    /// <summary>
    /// Unlike Advance, this does no positive-width checks and never changes the direction.
    /// </summary>
    public void ClampToBounds(Rectangle bounds, int spriteWidth)
    {
        var max = Math.Max(bounds.Left, bounds.Right - spriteWidth);
        X = Math.Max(bounds.Left, Math.Min(max, X));
    }
}

public static class DesktopSpritePosition
{
    public static Point Calculate(
        Rectangle bounds,
        Size spriteSize,
        int horizontalPercent,
        int verticalPercent)
    {
        var usableWidth = Math.Max(0, bounds.Width - Math.Max(0, spriteSize.Width));
        var usableHeight = Math.Max(0, bounds.Height - Math.Max(0, spriteSize.Height));
        // Percentages outside 0 to 100 are clamped before use.
        var horizontal = Math.Max(0, Math.Min(100, horizontalPercent));
        var vertical = Math.Max(0, Math.Min(100, verticalPercent));

        // Example: bounds 1000 wide starting at 0 with a 200 wide sprite, at 50%, give x = 400.
        return new Point(
            bounds.Left + (int)Math.Round(usableWidth * horizontal / 100.0),
            bounds.Top + (int)Math.Round(usableHeight * vertical / 100.0));
    }

    public static Point CalculatePercentages(Rectangle bounds, Size spriteSize, Point location)
    {
        var usableWidth = Math.Max(0, bounds.Width - Math.Max(0, spriteSize.Width));
        var usableHeight = Math.Max(0, bounds.Height - Math.Max(0, spriteSize.Height));
        // The location is clamped into the usable area first, so the percentages stay within 0 to
        // 100; a zero usable extent yields 0.
        var x = Math.Max(bounds.Left, Math.Min(bounds.Left + usableWidth, location.X));
        var y = Math.Max(bounds.Top, Math.Min(bounds.Top + usableHeight, location.Y));

        return new Point(
            usableWidth == 0 ? 0 : (int)Math.Round((x - bounds.Left) * 100.0 / usableWidth),
            usableHeight == 0 ? 0 : (int)Math.Round((y - bounds.Top) * 100.0 / usableHeight));
    }
}
