/*
 * Returns the name of the member read in a lambda like () => m_Field; other bodies fail the cast.
 */
using System;
using System.Linq.Expressions;

public static class MemberInfoGetting {

    public static string GetMemberName<T>(Expression<Func<T>> memberExpression) {
        MemberExpression expressionBody = (MemberExpression)memberExpression.Body;
        return expressionBody.Member.Name;
    }
}
