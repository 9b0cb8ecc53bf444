using System;

/// <summary>
/// Converts loosely typed values to text and numbers; unparsable input yields 0 or an empty string
/// rather than an exception.
/// </summary>
public static class SimulateVal
{
    /// <summary>
    /// VB6.0 의 String() 함수를 대체하는 함수
    /// </summary>
    /// <param name="expression">String으로 형변환 할 Object</param>
    /// <returns></returns>
    public static string String(Object expression)
    {
        if (expression == null) //Convert.ToString(null) 이 ""를 반환하므로 같은 결과를 리턴.
            return "";

        // Only spaces are trimmed, so tabs and newlines around the text are kept.
        string tempStr = expression.ToString();
        return tempStr.Trim(' ');
    }

    /// <summary>
    /// VB6.0 의 Val() 함수를 재구현한 메서드
    /// </summary>
    /// <param name="expression"></param>
    /// <returns></returns>
    public static double Val(string expression)
    {
        if (expression == null)
            return 0;

        // Tries every prefix from longest to shortest, so "12abc" yields 12; an empty string never
        // enters the loop and yields 0.
        double parsedValue;

        // 문자열 길이 만큼 잘라가면서 double 형으로 변환 가능한지 조사
        // 변환이 가능하면 double을 반환
        for (int i = expression.Length; i > 0; i--)
            if (Double.TryParse(expression.Substring(0, i), out parsedValue))
                return parsedValue;

        // 변환할 수 있는 숫자가 없으면 0을 반환
        return 0;
    }

    /// <summary>
    /// DB의 decimal(18,3)와 일치하는 반올림을 하는 Val 함수
    /// </summary>
    /// <param name="expression"></param>
    /// <returns></returns>
    public static decimal Decimal3(object expression)
    {
        // The double is formatted to three decimals before conversion, so 1.2345 becomes 1.235
        // (rounded, not truncated) to match a three-decimal column.
        double parsedValue;

        // 값이 Null이면 0을 반환
        if (expression == null)
            return 0;

        // 숫자 변환 성공한 경우
        if (double.TryParse(expression.ToString(), out parsedValue))
            return Convert.ToDecimal(string.Format("{0:0.000}", parsedValue));

        // 불린 형으로 파싱할 수 있는 경우
        bool parsedBool;
        // Numeric parsing is tried before boolean, so "True" gives -1 and "False" gives 0, while
        // "1" stays 1.
        if (Boolean.TryParse(expression.ToString(), out parsedBool))
            return parsedBool ? Convert.ToDecimal("-1") : Convert.ToDecimal("0");

        // 날짜형으로 파싱할 수 있는 경우
        DateTime parsedDateTime;
        // A date-like string yields only its day of month, so "2020-03-15" gives 15.
        if (DateTime.TryParse(expression.ToString(), out parsedDateTime))
            return Convert.ToDecimal(parsedDateTime.Day);

        return 0;
    }

    /// <summary>
    /// DB의 money(decimal(19,4))와 일치하는 반올림을 하는 Val 함수.
    /// </summary>
    /// <param name="expression"></param>
    /// <returns></returns>
    public static decimal Decimal2(object expression)
    {
        // Parsing as decimal rather than double keeps the digits exact before formatting to two
        // decimals, so 2.345 becomes 2.35.
        decimal parsedValue;

        // 값이 Null이면 0을 반환
        if (expression == null)
            return 0;

        // 숫자 변환 성공한 경우
        if (decimal.TryParse(expression.ToString(), out parsedValue))
            return Convert.ToDecimal(string.Format("{0:0.00}", parsedValue));   //주의: string.format은 자동으로 반올림처리 해준다.

        // 불린 형으로 파싱할 수 있는 경우
        bool parsedBool;
        if (Boolean.TryParse(expression.ToString(), out parsedBool))
            return parsedBool ? Convert.ToDecimal("-1") : Convert.ToDecimal("0");

        // 날짜형으로 파싱할 수 있는 경우
        DateTime parsedDateTime;
        if (DateTime.TryParse(expression.ToString(), out parsedDateTime))
            return Convert.ToDecimal(parsedDateTime.Day);

        return 0;
    }

    public static double Val(Object expression)
    {
        // 값이 Null이면 0을 반환
        if (expression == null)
            return 0;

        // 숫자 변환 성공한 경우
        double parsedValue;
        // Unlike Val(string), the whole text must parse, so "12abc" falls through to the boolean
        // and date checks and usually yields 0.
        if (Double.TryParse(expression.ToString(), out parsedValue))
            return parsedValue;

        // 불린 형으로 파싱할 수 있는 경우
        bool parsedBool;
        if (Boolean.TryParse(expression.ToString(), out parsedBool))
            return parsedBool ? -1 : 0;

        // 날짜형으로 파싱할 수 있는 경우
        DateTime parsedDateTime;
        if (DateTime.TryParse(expression.ToString(), out parsedDateTime))
            return parsedDateTime.Day;

        return 0;
    }

    public static int Val(char expression)
    {
        int parsedValue;
        // Only a single digit character parses; any other character yields 0.
        if (Int32.TryParse(expression.ToString(), out parsedValue))
            return parsedValue;

        return 0;
    }
}
