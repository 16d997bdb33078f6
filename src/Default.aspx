<%@ Page Language="C#" Inherits="Umbraco.ElsaTro.UnitTesting.Default" %>
<!DOCTYPE html>
<html>
<head><title>News</title></head>
<body>
    <h1>News</h1>
    <ul>
    <% foreach (var article in Model.NewsArticles) { %>
        <li><%: article.Headline %> by <%: article.AuthorName %></li>
    <% } %>
    </ul>
</body>
</html>
