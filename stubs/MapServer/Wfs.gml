<?xml version="1.0" encoding="utf-8"?>
<!-- The features the WFS stand-in (Wfs.cs) serves, in EPSG:2180 with x east first: buildings, roads and survey points
     in Warsaw, and one building in Kraków. Each member's first element is the feature; its type is the element's name. -->
<wfs:FeatureCollection xmlns:wfs="http://www.opengis.net/wfs/2.0" xmlns:gml="http://www.opengis.net/gml/3.2" xmlns:zw="http://zwgeo.test/wfs">
  <wfs:member><zw:Budynki gml:id="Budynki.1"><zw:NR>12</zw:NR><zw:FUNKCJA>mieszkalny</zw:FUNKCJA><zw:KONDYGNACJE>3</zw:KONDYGNACJE>
    <zw:geometria><gml:Polygon gml:id="Budynki.1.g"><gml:exterior><gml:LinearRing><gml:posList>637400 486700 637420 486700 637420 486715 637400 486715 637400 486700</gml:posList></gml:LinearRing></gml:exterior></gml:Polygon></zw:geometria></zw:Budynki></wfs:member>
  <wfs:member><zw:Budynki gml:id="Budynki.2"><zw:NR>14</zw:NR><zw:FUNKCJA>handlowy</zw:FUNKCJA><zw:KONDYGNACJE>1</zw:KONDYGNACJE>
    <zw:geometria><gml:Polygon gml:id="Budynki.2.g"><gml:exterior><gml:LinearRing><gml:posList>637430 486700 637450 486700 637450 486720 637430 486720 637430 486700</gml:posList></gml:LinearRing></gml:exterior></gml:Polygon></zw:geometria></zw:Budynki></wfs:member>
  <wfs:member><zw:Budynki gml:id="Budynki.3"><zw:NR>1</zw:NR><zw:FUNKCJA>biurowy</zw:FUNKCJA><zw:KONDYGNACJE>5</zw:KONDYGNACJE>
    <zw:geometria><gml:Polygon gml:id="Budynki.3.g"><gml:exterior><gml:LinearRing><gml:posList>566500 244500 566530 244500 566530 244520 566500 244520 566500 244500</gml:posList></gml:LinearRing></gml:exterior></gml:Polygon></zw:geometria></zw:Budynki></wfs:member>
  <wfs:member><zw:Drogi gml:id="Drogi.1"><zw:NAZWA>Marszałkowska</zw:NAZWA><zw:NAWIERZCHNIA>asfalt</zw:NAWIERZCHNIA>
    <zw:geometria><gml:LineString gml:id="Drogi.1.g"><gml:posList>637380 486690 637460 486690 637480 486740</gml:posList></gml:LineString></zw:geometria></zw:Drogi></wfs:member>
  <wfs:member><zw:Drogi gml:id="Drogi.2"><zw:NAZWA>Złota</zw:NAZWA><zw:NAWIERZCHNIA>kostka</zw:NAWIERZCHNIA>
    <zw:geometria><gml:LineString gml:id="Drogi.2.g"><gml:posList>637395 486650 637395 486760</gml:posList></gml:LineString></zw:geometria></zw:Drogi></wfs:member>
  <wfs:member><zw:Punkty gml:id="Punkty.1"><zw:NR>101</zw:NR><zw:H>105.32</zw:H>
    <zw:geometria><gml:Point gml:id="Punkty.1.g"><gml:pos>637410 486690</gml:pos></gml:Point></zw:geometria></zw:Punkty></wfs:member>
  <wfs:member><zw:Punkty gml:id="Punkty.2"><zw:NR>102</zw:NR><zw:H>104.95</zw:H>
    <zw:geometria><gml:Point gml:id="Punkty.2.g"><gml:pos>637460 486730</gml:pos></gml:Point></zw:geometria></zw:Punkty></wfs:member>
</wfs:FeatureCollection>
