// Stand-in for the hidden-string helper `HRuBzLtOUMO0JBid3BBnHBfqvj0h` that CLSElement calls and no
// file declares. It decodes nothing: the lookup gives back a placeholder made of its own name.
internal static class HRuBzLtOUMO0JBid3BBnHBfqvj0h
{
    internal static string linpz6QdCKCHLrV3CDvtJ6wV0JdiFCnV9Q3u1ns() => "#linpz6QdCKCHLrV3CDvtJ6wV0JdiFCnV9Q3u1ns";
}
