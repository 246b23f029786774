<?xml version="1.0" encoding="utf-8"?>
<!--
  Turns the XML of AdvAnalysisReport.ToXml() into a plain HTML page, as WriteHtml runs it.
  WriteHtml writes through an XmlWriter, which closes an empty element as <x />; a browser
  leaves such a div or iframe open, so every element written here is given some content.
-->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">

  <xsl:template match="/AdvAnalysisReport">
    <html>
      <head>
        <title>
          <xsl:choose>
            <xsl:when test="//Heading/@Title"><xsl:value-of select="//Heading/@Title"/></xsl:when>
            <xsl:otherwise>Report</xsl:otherwise>
          </xsl:choose>
        </title>
      </head>
      <body>
        <xsl:apply-templates select="Content/*"/>
      </body>
    </html>
  </xsl:template>

  <!-- Every element: a div with its Id, the class active, its Header as a caption, then what
       the element shows and its children. -->
  <xsl:template match="Content/*">
    <div>
      <xsl:if test="@Id"><xsl:attribute name="id"><xsl:value-of select="@Id"/></xsl:attribute></xsl:if>
      <xsl:if test="@Active='True'"><xsl:attribute name="class">active</xsl:attribute></xsl:if>
      <xsl:if test="@Header"><h3><xsl:value-of select="@Header"/></h3></xsl:if>
      <xsl:apply-templates select="." mode="body"/>
      <xsl:apply-templates select="Content/*"/>
      <xsl:text> </xsl:text>
    </div>
  </xsl:template>

  <!-- Panel and MenuItem show only their children. -->
  <xsl:template match="*" mode="body"/>

  <xsl:template match="Heading" mode="body">
    <h1><xsl:value-of select="concat(@Title, ' ')"/></h1>
  </xsl:template>

  <xsl:template match="Paragraph" mode="body">
    <p><xsl:copy-of select="node()"/></p>
  </xsl:template>

  <xsl:template match="Table" mode="body">
    <table border="1">
      <caption><xsl:value-of select="concat(@Title, ' ')"/></caption>
      <xsl:copy-of select="thead|tbody"/>
    </table>
  </xsl:template>

  <!-- Table writes only this p when its source file is missing. -->
  <xsl:template match="Table[p]" mode="body">
    <xsl:copy-of select="p"/>
  </xsl:template>

  <xsl:template match="Image" mode="body">
    <img src="{@uri}" alt="{@Title}"/>
  </xsl:template>

  <!-- XSLT 1.0 cannot read a text file: the page shows it in a frame. -->
  <xsl:template match="Annotation" mode="body">
    <iframe src="{@uri}"><xsl:value-of select="concat(@Title, ' ')"/></iframe>
  </xsl:template>

  <xsl:template match="FileDownloadLink" mode="body">
    <a href="{@uri}" download=""><xsl:value-of select="concat(@Title, ' ')"/></a>
  </xsl:template>

  <xsl:template match="Legend" mode="body">
    <xsl:value-of select="@Title"/>
  </xsl:template>

  <!-- One link per MenuItem to the div that carries the item's Id and holds its children. -->
  <xsl:template match="HorizontalMenu|VerticalMenu" mode="body">
    <ul>
      <xsl:for-each select="Content/MenuItem">
        <li><a href="#{@Id}"><xsl:value-of select="concat(@Title, ' ')"/></a></li>
      </xsl:for-each>
      <xsl:text> </xsl:text>
    </ul>
  </xsl:template>

</xsl:stylesheet>
