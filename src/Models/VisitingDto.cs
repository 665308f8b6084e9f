/*
 * Carries one visit as text fields, the shape the visit service returns for check-in, check-out
 * and lookups. ToModel turns it into a Visiting for the UI. To do so it decodes the visitor photo
 * from base64 into an ImageSource, falling back to a built-in base64 image when no photo is set.
 * It also renders the printable slip once through toPrint and attaches the page, printer address
 * and visit service. toPrint needs no other state, so it can also be called on its own to get the
 * slip text.
 */
using System.Text.Json.Serialization;
using Visitors.app.PrintStation;
using Visitors.app.Services;
using Zebra.Sdk.Printer.Discovery;

namespace Visitors.app.Models;

/// <summary>
/// Every field is a nullable string, times included, so nothing is parsed or checked when a visit
/// is mapped.
/// </summary>
public class VisitingDto
{
    public string? Id { get; set; }
    public string? Department { get; set; }
    public string? Employee { get; set; }
    public string? Motive { get; set; }
    public string? OtherMotive { get; set; }
    public string? Visitor { get; set; }
    public string? VisitorPhoto { get; set; }
    public string? VisitorSource { get; set; }
    /// <summary>
    /// Kept as text and copied unchanged into the slip's check-in row.
    /// </summary>
    public string? CheckinTime { get; set; }

    /// <summary>
    /// Copied to the model only; the slip text does not include it.
    /// </summary>
    public string? TimeElapsed { get; set; }

    /// <summary>
    /// The slip text is rendered here through toPrint.
    /// </summary>
    public Visiting ToModel(Page page, string printerAddress,IVisitService visitService ) 
    {
        // The stored photo is used unless it is null, empty or only whitespace, and only then is
        // it replaced by the built-in image.
        var photo = VisitorPhoto;

        if (string.IsNullOrWhiteSpace(VisitorPhoto))
            photo = "iVBORw0KGgoAAAANSUhEUgAAAIAAAACACAYAAADDPmHLAAAAAXNSR0IArs4c6QAADNlJREFUeF7tnXfMPkURx7/YBRGxoLFgl9iwEBV7Q1QQu7EBwUpiQaNiw95ApYiKKHYh1mhEQUXsHXsXsYuaWLFBFOt+zD7+fr6+t7t3z97u3N1O8uT9493b25n93u7M7MzsNmq0aAlss2juG/NqAFg4CBoAGgAWLoGFs99WgAaAhUtg4ey3FaABYOESWDj7bQVoAFi4BBbOflsBGgAWLoGFs99WgAaAhUtg4ewvYQW4qqTdJV1T0i6Sri5pe0k7StrOz//Zks6S9CdJZ0j6rqTTJX1W0g/njJE5AuACkvaWdFdJt5V0xTUn8MeSPirpREnvl3Tumv2ZenxOANhV0sPdl3s/SZcYScq/kfRWScdJ+sZI7yja7RwAcH33VT5V0r2lYvEN/5J0sqTnSTqt6IxlftmUAcDSfrSku2WWSd/u3iXpsZLO7PughfZTBMD5JD1B0tMlbWtBiJJQIp8j6UhJfzcypqRhTA0Al/d78M2TuCvf6POS7isJxXESNCUAoNm/cUQFL9eEoSju50zPD+TqcMx+pgIAtPtXSDrvQGF8z5tyX/U2/k8k/c5tJX/2/V1E0sUlXcn7ClAsMSGvNvB9/5B0oKTXDny+2GNTAMDT3MQ/d4BEvulXjLdL+umA53kERZMlfX9J1+7ZB5YCY39Bz+eKNrcOgCGTz9KL0D+ZWZK3knSIpD179ouJemjPZ4o1twwAlv1X9ZAEy/sj3QR9psczQ5reQtIxknA8pRArwcOsbgdWAYDCh+s1Zc/HNcuX+ZKCJhim6OO8I+j8CSjANLyLpFMS2hZtYhEAOzs//pcTtf0f+T36C0WltuVlN3GHTG9LPG/4tQP1Ddxq8PNKY930tdYAwJf1MUkpdv4XJe3lln0EW5M4dzjJnzjGxoFecruCK1VsPMV859GB+AZPSdSaP+JdwCszLrX/sdpxvPweB97bJLzgie4Y+sUJ7Yo0sbQCsPR/e6sz+i4BsNzzFVmZ/NU4AQHHxrtFZu4cb1Ka8BZaAsC7Ew522PPZd2sv+11zvJPblnAHx2IQ3ulPL4t85aGXWAHAjROOVf/mvrBb+yid6oILDABe2OsJTAkR7Wopr/8dlxUAsH/uExHYwZIOtzzzW43tSZIOi4yVFe8etfmxAAAcKjhxQmPh/zeypD1HJg5rBlP2uoF2OIjgHZd1NbIAgJd7D15ICJiFY3v4ck8CruOPRzp9mTuUOij3i/v0VxsA7JM4Ri4ZGDS+/Tv3YcpQ21Ml7REYz29dfOFlawaa1gYAeyAhVSHiS8p9sFMKIyitOLZCREgbOlAVqg2A17vomQMCnH9L0nWqSCbfS4keDvHwGn9YlO+NPXqqDQCcISGbeUqaf5fYnxw5DibxhOSVKlQTADD9/QjXgGNoMEcVgW7yUqKMcGCF6CoJbUbhpyYA9nXIPz7AFWFc1xiF6/KdAvTQV/5Ax+ubyw+rXCLFZrwR5kXETxeRfUNc3Rzo1ZIeGmCEkPJn1mC05grwjog//BGSjq0hlBHe+SgX34DN30XEFJDSVpxqAuArkoi+7aLbS+LYdw6ELwCfQBfhNYydIo4ih5oAQDFCQeqiaorRCJKGlx8E+kUWtClONQGAF4xY/C4i0obY/TkQns7QETbJJJeqwWhNAPw1cmR6wZou0syTAS9/CfSJLC6U+Z1J3TUAJIlp7UYNAJuIsG0BW4SyyC1gSUpgzOu5SCUwZgZiOn147cXXRgd3kPTBwFAWaQbGHEGkeZERPAd6tLN4XhpgZJGOoJgrGPcp+YFzII58HxJgZJGuYA5ATggIhQMUavrNgXAChRw9D3B1Cd5Sg9GaZmDMO4Y88BRSzGHKlMLnlWuVlakJACY1ZgmYSqMaiMJYuhurw9BKJAOHtOWx2gB4nfvCHxTgglSxvpU51hZK5g5iIWFVdZ3aACAgkgSJEBFY+YnMk1KqO+oMxU40KWn73lID2vie2gCguMIvImHh2M93rCWgNd+LH4NE1i7igOhyrsAFaW9VqDYAYJpACQImQnRLF1//qSoSGv5SUsXJFg4RvoHHDH/F+k9aAADpU1+LpIZ93QdMTKUKJysbns6Q/vJPnxpG6Hs1sgAAmE9JDSfh8kXVJNXvxTHNn95IiLlXv27zt7YCgBu6IkqUfAmNh32SZdV6jiD1C1BaY+nhJLvCc1WyAgCEQNGEe0akgVOIvPpfVZVa98sv4wtEXCEyPopXUoCyOlkCAELD7qdsa4jQBzANf19dev87gIt6pY/VLERcS8P1NSaqhVkCAELD8/fChIkl4RL7GWFaICafBE+AGaPH+7LysXZF/m8NABRWwHSiGmeMvuTLxNXeDi7ttqX3OQDEvnz4oV4A4e4UkzZB1gCAULgTABMqVDNgJTx0AhIqPldJmjfz9xfE9nyGB1ApFInjywxZBADCuZMvvphSKhbrgNtDjihYQgY7n1tLni0ptVQsRS4+ZGbm/UCsAoDhEUDBQUnqGDl0waM49rkBpihlbVIPqagF9GB3tP0Ga5PPeFKFW2vslFp/fs+X85Vxm1esPk/Pbv9zgQTJrCHf/mZ9Uh8gRbHtO54s7a0DACbxqgGCvmPFpHyTL+Y8tCongRqrCyMw3foQXz5jNzv5U1gBVgJnCeXuAKyEIUTQBaYjyiXXwqI8kpew9ZUxpKIRgURNAjR6lvqh+XqcWXBHgMllf2sB9v2qhgg/1zMcCVNQokoOXQ8m0PaJdzSn8G3Gw5QAwPixuQkkDZVe6zFX2ZuigN7fmqkX4nJqAIAXtgFu6qSiRsxtnH2GOzrEI/ksf5OpGSdPCvNTBMCKL5wvR1U+UkXRI8GF62NM+PZTJn2qOkAXb9dzZwL414mtT3Ec9ZXRZu1Xl0eT0FG94vc6DE15BdjIN8UYV9fHj6UoouCtro+vGsmzzqTPbQXYKAtcs7hdOS3EaYMtvw5RyJHIXk77qFtcLYBzHSa6np3TCtDFIwDY3Z/B7+KTMC7mrpnjt1Ii8QcQX3CWL16Jr+B0fznFUCfSGPOVvc8lACC70ObUYQPAnGZzAC8NAAOENqdHGgDmNJsDeGkAGCC0OT3SADCn2RzASwPAAKHN6ZEGgDnN5gBeGgAGCG1OjzQAzGk2B/DSADBAaHN6pAFgTrM5gJc5AgCeOAAibp+/BHru7GMJCfzkjgJKs1PBe1svs3NcBC8l2ynpTrAo9xRw9MuNZQSQciJIlDFVzYgFmA3NAQBMLilaN5VEbj4TP1aoGKeGXPZ8mj8ppFbBmVNGwxQBwNdLgiXpY3sauFruDAe+U3ysAEWhWEkmQ1MBANU29pJ0H0n7uDzA7Y1K+I++5BtxgmQMmw8esQ4AsnHIEdzPVQ7fyeikdw0LHYI8BgpFE1xikqwCgPoAFIXae0BKmEVBf9qniJ1kTYm0BIDz+BBv4v1TM28tTnZoTGQwE0lMPSQT1oQVABDASUYvNQOXQNQ5OsTXQKjKb20AcHPokS6Vm9TrnHSut93R0PlxETX2PPY9Nv/Zkv6wITl0B0nbed8AvgL8B9xXwI+EURJFY6Xf+vKA1UBOA4Uyq1AtAKDFk/LNtTAs/esSzhvy8sgApi4AtnruFC2STsg9IGuYH+VrcSytS4yTghPUHlhlK6/bZ/LzNQCAGcddQNQCWodI9ebKdWxwJrz0ngpwAQS+CLKBQ/cgp/CJ15ELs09OaZyrTUkA4HY91C3DB60x+J/5Eqvk3QMAS4TJSjGJfZ35xzVxQwnTESAUWQ1KAYCyqNyJM1QwZORQJ5glvvSX3ncikSk6zcHeW9n3edqjs1D9jOvkRqUSANhf0iudHXzhnpxQTRtv2pQTMHf11cSoGdC3ugkuZXwhR/eUW6/mYwIAjflYXyGrz6D4wikCwbVyfAlzIKwIStmhK/SVOZXSUJZHcSv3HUzqZOzonR19zTvMIZjFczZHYis8xil6/O1DyOPurgwedwxnpTEAgP3Mnk0iZiqRmPkMbx3kNt9Sx1CqHVsBSh5bG76HVPqO1ymwFrJRbgAw6adKSimdumLiREkHSvplNq6m0RH1jo7zaeypI2byuYcY51YWygkAGGIJ528KrZQc7s2xrtmn8DOkDfLnziBqCaZ6GflQqIqS5YPJCQAEgNZ6WIIkahd5Thhi0Sa7+cojKRdIUoyKGsVZKDcAGBQD5ESvi7grh8siCZ5otEUC6AM4uFD2uoiJR77ZaAwAhFYCNGA8gdj4jf5fAszH4b7q2Mb/Zv3yV52PBYDNQMA+R+HkRnEJbNxKR5l8hjEmAFYgWJ36Ueu3UboEDvDl8omTyLbnb3z92ADgfdfyMfXprLeWKwmMLrsSAGjTaVgCDQCGJ6fE0BoASkjZ8DsaAAxPTomhNQCUkLLhdzQAGJ6cEkNrACghZcPvaAAwPDklhvZv6TTlkJFNmvEAAAAASUVORK5CYII=";

        // FromBase64String throws FormatException on text that is not valid base64, so a malformed
        // photo stops the mapping, while only a blank one gets the fallback.
        byte[] bytes = Convert.FromBase64String(photo);
        // The factory makes a new MemoryStream over the same byte array each time the image source
        // asks for a stream, so the image can be read again after an earlier stream is closed.
        var visitorPhoto = ImageSource.FromStream(() => new MemoryStream(bytes));

        // The slip text is computed here once, so changing this DTO's fields afterwards does not
        // change the model's PrintableString.
        return new Visiting(visitService)
        {
            PrinterAddress = printerAddress,
            PrintableString = toPrint(),
            Page = page,
            Id = Id,
            Department = Department,
            Employee = Employee,
            Motive = Motive,
            OtherMotive = OtherMotive,
            Visitor = Visitor,
            VisitorSource = VisitorSource,
            VisitorPhoto = visitorPhoto,
            CheckinTime = CheckinTime,
            TimeElapsed = TimeElapsed
        };
    }

    /// <summary>
    /// Rows are joined with no line breaks: each row is 48 characters when its value fits, so row
    /// boundaries come only from position. For example, Visitor "Ana" gives "VISITANTE: " (11) plus
    /// "Ana" padded to 37 (3 letters and 34 spaces), one 48-character row. The slip ends with two
    /// rows of spaces.
    /// </summary>
    public string toPrint()
    {
        // Each label plus its padding totals 48: "VISITANTE: " is 11 + 37, "DE: " is 4 + 44 and
        // "DESTINO: " is 9 + 39. PadRight never truncates, so a longer value shifts every later
        // row. A null Visitor, VisitorSource, Department, Employee or CheckinTime prints as a blank
        // value. A null Motive adds nothing, so the slip is one row shorter.
        return "".PadRight(48, '=')
                +"VISITANTE: "+(Visitor ?? "").PadRight(37, ' ') + "DE: "+(VisitorSource ?? "").PadRight(44, ' ')
                +"".PadRight(48, '-')
                +"DESTINO: "+(Department ?? "").PadRight(39, ' ')
                +(Employee ?? "").PadRight(48, ' ')
                +"".PadRight(48, '-')
                +Motive?.PadRight(48, ' ')
                +(CheckinTime ?? "").PadRight(48, ' ')
                +"".PadRight(48, ' ')
                +"".PadRight(48, ' ');
    }
}
