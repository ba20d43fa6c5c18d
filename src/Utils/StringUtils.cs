/*
 * Word-wraps text for display. GetLines breaks a string at spaces into lines of at most a given
 * length. AddEnters breaks the text the same way but joins the lines with a chosen number of
 * newlines. GetParagraphs first splits the text at a paragraph marker and then wraps each part
 * with GetLines.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace LaserBreaker.Utils
{
     class StringUtils
    {
         /// <summary>
         /// Every line, including the last, is followed by EntersAmount newlines, and
         /// InsertEnterAtBegin adds one more in front. Only spaces are trimmed here. An empty input
         /// yields just the newlines, because concatenating onto the null start string treats it as
         /// empty.
         /// </summary>
         public static string AddEnters(string OriginalChain, int CharactersPerLine, int EntersAmount, bool InsertEnterAtBegin)
         {
             string StrToReturn = null;
             int PrevIndex = 0;
             int CurIndex = 0;

             // Loops while more than CharactersPerLine characters remain. Each pass scans back
             // from PrevIndex + CharactersPerLine to the nearest space and breaks there. If the
             // scan reaches PrevIndex without finding one, the word is longer than a line and is
             // cut after exactly CharactersPerLine characters.
             while (PrevIndex + CharactersPerLine < OriginalChain.Length)
             {
                 CurIndex = PrevIndex + CharactersPerLine;

                 while (true)
                 {
                     if (OriginalChain[CurIndex] == ' ' || CurIndex == PrevIndex)
                     {
                         if (CurIndex == PrevIndex)
                             CurIndex += CharactersPerLine;

                         string temp = OriginalChain.Substring(PrevIndex, CurIndex - PrevIndex);

                         temp = temp.Trim(new char[]{' '});

                         for (int i = 0; i < EntersAmount; i++)
                             temp += '\n';

                         StrToReturn += temp;

                         PrevIndex = CurIndex;

                         break;
                     }
                     else
                         CurIndex--;
                 }

             }

             // The remainder, at most CharactersPerLine characters long, becomes the last line.
             string temp2 = OriginalChain.Substring(PrevIndex, OriginalChain.Length - PrevIndex);

             temp2 = temp2.Trim(new char[]{' '});

             for (int i = 0; i < EntersAmount; i++)
                 temp2 += '\n';

             StrToReturn += temp2;

             if (InsertEnterAtBegin)
                 StrToReturn = '\n' + StrToReturn;

             return StrToReturn;
         }

         //Metodo que crea lineas apropiadas en base a un string largo => se usara para mostrar los logros, descripciones de los logros
         public static List<string> GetLines(string OriginalChain, int CharactersPerLine)
         {
             // Breaks lines the same way as AddEnters, but trims all whitespace from each line.
             // For "aaa bbb ccc" with 5 per line, the scan from index 5 finds the space at 3,
             // giving "aaa"; the scan from 8 finds the space at 7, giving "bbb"; the remaining "
             // ccc" trims to "ccc". The result always has at least one entry, an empty string for
             // empty input.
             List<string> Result = new List<string>();

             int PrevIndex = 0;
             int CurIndex = 0;
             string Texto = null;
             while (PrevIndex + CharactersPerLine < OriginalChain.Length)
             {
                 CurIndex = PrevIndex + CharactersPerLine;

                 while (true)
                 {
                     if (OriginalChain[CurIndex] == ' ' || CurIndex == PrevIndex)
                     {
                         if (CurIndex == PrevIndex)
                             CurIndex += CharactersPerLine;

                         Texto = OriginalChain.Substring(PrevIndex, CurIndex - PrevIndex);
                         Result.Add(Texto.Trim());

                         PrevIndex = CurIndex;

                         break;
                     }
                     else
                         CurIndex--;
                 }

             }

             Texto = OriginalChain.Substring(PrevIndex, OriginalChain.Length - PrevIndex);
             Result.Add(Texto.Trim());

             return Result;
         }

         //Regresa una lista de listas de string, en donde ec entro contiende cada de parrafo insertado en la cadena, en donde
         //cada .Item del parrafo es una linea
         public static List<List<string>> GetParagraphs(string OriginalChain, int LineLenght)
         {
             // Paragraphs are separated by a backslash followed by '#', and both marker characters
             // are dropped. The loop stops one short of the end so that i + 1 stays in range.
             int prevIndex = 0;
             List<string> paragraphsAsString = new List<string>();
             List<List<string>> Paragraphs = new List<List<string>>();

             for (int i = 0; i < OriginalChain.Length - 1; i++)
             {
                 if (OriginalChain[i] == '\\' && OriginalChain[i + 1] == '#')
                 {
                     paragraphsAsString.Add(OriginalChain.Substring(prevIndex, i - prevIndex));
                     prevIndex = i + 2;
                 }
             }

             // The text after the last marker, or the whole string if there is none, forms the
             // final paragraph. Adjacent markers produce empty paragraphs, each holding a single
             // empty line.
             paragraphsAsString.Add(OriginalChain.Substring(prevIndex, OriginalChain.Length - prevIndex));

             for (int i = 0; i < paragraphsAsString.Count; i++)
             {
                Paragraphs.Add(GetLines(paragraphsAsString[i], LineLenght));
             }

             return Paragraphs;
         }
    }
}
