/*
 * Finds http and https URLs in text with a hand-written regex engine. UrlPattern sets up a Regex
 * whose factory yields UrlPatternRunner, and the Regex base class drives that runner:
 * FindFirstChar finds a candidate start, then Go tries a match there. Go moves forward once
 * through the scheme, the dot-ended host labels and an optional path, and only then records groups
 * 1 to 3 and group 0.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Velvaria.Common.Regex {
    public class UrlPattern : System.Text.RegularExpressions.Regex {

      public UrlPattern() {
          pattern = "http(s)?://([\\w-]+\\.)+[\\w-]+(/[\\w- ./?%&=]*)?";
          roptions = System.Text.RegularExpressions.RegexOptions.Multiline;
          factory = new UrlPatternFactory();
          // Four capture slots: group 0 for the whole match, then groups 1 to 3 for the optional
          // s, the host labels and the path.
          capsize = 4;
          InitializeReferences();
      }
    }

    internal class UrlPatternFactory : System.Text.RegularExpressions.RegexRunnerFactory {
        protected override RegexRunner CreateInstance() {
            return new UrlPatternRunner();
        }
    }

    internal class UrlPatternRunner : System.Text.RegularExpressions.RegexRunner {
        protected override void InitTrackCount() {
            runtrackcount = 20;
        }

        /// <summary>
        /// Returns the first index from pos that is outside charClass, or end if every character up
        /// to end is inside it.
        /// </summary>
        private static int SkipChars(string text, int pos, int end, string charClass) {
            while (pos < end && CharInClass(text[pos], charClass))
                pos++;
            return pos;
        }

  protected override void Go() {
    string text = runtext;
    int textEnd = runtextend;
    int matchStart = runtextpos;
    int pos = matchStart;

    // Returning before any Capture call leaves no match at this start position.
    if (textEnd - pos < 4 ||
            text[pos] != 'h' ||
            text[pos + 1] != 't' ||
            text[pos + 2] != 't' ||
            text[pos + 3] != 'p')
      return;
    pos += 4;

    // Stays -1 when there is no s, so group 1 is never captured.
    int secureStart = -1;
    if (pos < textEnd && text[pos] == 's') {
      secureStart = pos;
      pos++;
    }

    if (textEnd - pos < 3
            || text[pos] != ':'
            || text[pos + 1] != '/'
            || text[pos + 2] != '/')
      return;
    pos += 3;

    List<int> labelStarts = new List<int>();
    List<int> labelEnds = new List<int>();
    while (true) {
      // Each pass accepts a non-empty run only when a dot follows it, and the label's span
      // includes that dot.
      int runEnd = SkipChars(text, pos, textEnd, "\0\u0002\n-.\0\u0002\u0004\u0005\u0003\u0001\u0006\t\u0013\0");
      if (runEnd == pos || runEnd >= textEnd || text[runEnd] != '.')
        break;
      labelStarts.Add(pos);
      labelEnds.Add(runEnd + 1);
      pos = runEnd + 1;
    }
    if (labelStarts.Count == 0)
      return;

    int hostEnd = SkipChars(text, pos, textEnd, "\0\u0002\n-.\0\u0002\u0004\u0005\u0003\u0001\u0006\t\u0013\0");
    if (hostEnd == pos) {
      // With nothing after the last dot, that last label, minus its dot, becomes the final host
      // part. For two labels this trims the match to end before the second dot and leaves one
      // label in group 2.
      if (labelStarts.Count < 2)
        return;
      int last = labelStarts.Count - 1;
      hostEnd = labelEnds[last] - 1;
      labelStarts.RemoveAt(last);
      labelEnds.RemoveAt(last);
    }
    pos = hostEnd;

    int pathStart = -1;
    if (pos < textEnd && text[pos] == '/') {
      pathStart = pos;
      // The path scan starts after the slash and uses a different class from the host scan.
      pos = SkipChars(text, pos + 1, textEnd, "\0\n\n !%'-0=>?@\0\u0002\u0004\u0005\u0003\u0001\u0006\t\u0013\0");
    }

    // Captures are made only after every check passes. Group 2 gets one capture per remaining
    // label, in order.
    if (secureStart >= 0)
      Capture(1, secureStart, secureStart + 1);
    for (int i = 0; i < labelStarts.Count; i++)
      Capture(2, labelStarts[i], labelEnds[i]);
    if (pathStart >= 0)
      Capture(3, pathStart, pos);
    Capture(0, matchStart, pos);
    // The next scan resumes at the end of this match.
    runtextpos = pos;
  }

  protected override bool FindFirstChar() {
    string text = runtext;
    int textEnd = runtextend;
    // Tests the fourth character of each four-character window. A character other than h, t or p
    // cannot be in any window ending here, so the scan skips 4. After an h, the earliest p can be
    // 3 ahead.
    int pos = runtextpos + 3;
    while (pos < textEnd) {
      char ch = text[pos];
      if (ch == 'p') {
        if (text[pos - 1] == 't' && text[pos - 2] == 't' && text[pos - 3] == 'h') {
          runtextpos = pos - 3;
          return true;
        }
        pos += 1;
      }
      else if (ch == 't')
        pos += 1;
      else if (ch == 'h')
        pos += 3;
      else
        pos += 4;
    }
    // With no candidate found, the position moves to the end and no further attempt is made.
    runtextpos = runtextend;
    return false;
  }
    }
}

#pragma warning restore 1591
